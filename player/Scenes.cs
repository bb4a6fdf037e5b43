// The scenes and prefabs the player registers with the engine.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("MenuScene", MenuScene.Build);
        LevelScene.Register();
    }
}
