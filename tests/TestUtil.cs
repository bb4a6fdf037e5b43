// Starts the game as the player does: a reset engine, the player's scenes, MenuScene loaded.
public static class TestGame
{
    // playerPrefsFile null: PlayerPrefs in memory only. webRoot null: the player's web folder.
    public static void Start(string playerPrefsFile = null, string webRoot = null)
    {
        Program.Boot(playerPrefsFile, webRoot);
    }
}
