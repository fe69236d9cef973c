// The host: does the engine's part for the game's scripts. It registers the scenes and prefabs,
// loads scene 0 and reads one command a line from standard input (see the README).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data") data = args[i + 1];
            if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);

        Scenes.Register();
        SceneManager.LoadNow(0);
        Engine.Frame();

        Commands commands = new Commands(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!commands.Run(line)) break;
            if (Application.QuitRequested) break;
        }
        return 0;
    }
}
