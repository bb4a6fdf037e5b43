// The engine's player: registers the scenes, names the PlayerPrefs file and the web root, loads MenuScene and runs typed commands.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    // Starts the game as the player does (the tests too): a reset engine, the scenes, MenuScene loaded.
    public static void Boot(string playerPrefsFile, string webRoot = null)
    {
        EngineHost.Reset();
        EngineHost.PlayerPrefsFile = playerPrefsFile;
        EngineHost.WebRoot = webRoot ?? Path.Combine(AppContext.BaseDirectory, "web");
        Scenes.Register();
        EngineHost.LoadScene("MenuScene");
        EngineHost.Frame();   // the first frame is drawn before the user can tap
    }

    public static void Main(string[] args)
    {
        EngineHost.LogSink = Console.WriteLine;
        Boot(args.Length > 0 ? args[0] : "playerprefs.txt");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            if (line.Trim() == "quit") break;
            string output = Commands.Run(line);
            if (output != "") Console.WriteLine(output);
        }
    }
}
