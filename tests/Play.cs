using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the game as the player does: example's scene, example's commands, and what they print.
/// Each launch starts the app anew on the same saved data, as a phone would.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "ski-tests-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    public static PlayerController Player => Object.FindObjectOfType<PlayerController>();

    public Play()
    {
        Console.SetOut(output);
        Launch();
    }

    /// <summary>Starts the app anew and returns what it printed while loading.</summary>
    public string Launch()
    {
        int start = Printed().Length;
        GameManager.currentGameState = GameStates.FIRST_TIME_PLAYING;
        AnalyticsManager.isInitialized = false;
        GameScene.Launch(DataPath);
        System.Threading.SpinWait.SpinUntil(() => AnalyticsManager.isInitialized, 5000);
        return Printed().Substring(start);
    }

    /// <summary>Runs the commands and returns what they printed; the game must throw nothing.</summary>
    public string Do(params string[] commands)
    {
        int start = Printed().Length;
        foreach (string command in commands) Host.Execute(command);
        Assert.Empty(Engine.Errors);
        return Printed().Substring(start);
    }

    /// <summary>Analytics prints from its own thread, through Console's synchronized writer.</summary>
    private string Printed()
    {
        lock (Console.Out) return output.ToString();
    }

    /// <summary>Launches, waits for the play button and starts a run past the first tutorial.</summary>
    public void StartRun()
    {
        Do("wait 1.1", "click PlayButton", "wait 0.6");
        if (Time.timeScale == 0) Do("click TutorialCloseButton");
    }

    /// <summary>Lays a copy of the prefab dx ahead of the player (by default where it stands), as a tile would.</summary>
    public GameObject Put(string prefab, float dx = 0)
    {
        GameObject thing = Object.Instantiate(Prefabs.Get(prefab));
        thing.transform.position = Player.transform.position + new Vector3(dx, 0, 0);
        return thing;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(DataPath, true);
    }
}
