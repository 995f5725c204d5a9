using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then takes the player's commands from standard input. The saved
/// data lives in the folder given as the first argument (by default the user's local data folder).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ski-racer");
        GameScene.Launch(dataPath);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Host.Execute(line)) return;
        Engine.Quit();
    }
}
