// Starts the game as the player does: a reset engine, the player's scenes, MenuScene loaded.
using UnityEngine;

public static class TestGame
{
    // playerPrefsFile null: PlayerPrefs in memory only. webRoot null: the player's web folder.
    public static void Start(string playerPrefsFile = null, string webRoot = null)
    {
        Program.Boot(playerPrefsFile, webRoot);
    }

    // The game started and a level loaded as the level menu enters it, not yet started.
    public static void EnterLevel(string scene = "World_1_Level_1", int world = 1, int level = 1)
    {
        Start();
        GameManager.Instance.currentWorld = world;
        GameManager.Instance.currentLevel = level;
        GameManager.Instance.gameState = GameManager.GameState.GAME;
        EngineHost.LoadScene(scene);
    }

    // Start, then the first task's message closed: the player has control of task 1's vehicle.
    public static void StartLevel(float settle = 0.5f)
    {
        Commands.Click("CCLevelController/Start");
        Commands.Wait(1);
        Commands.Click("01_MessageWindow/Close");
        Commands.Wait(settle);
    }

    public static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
}
