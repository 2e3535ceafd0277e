using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, clean: its own persistentDataPath folder, no
/// object left from the test before, the game's static counters set back. Standard output is
/// kept in Printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "ride-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Console.SetOut(output);
        Relaunch();
    }

    /// <summary>Ends the game, every object gone, and starts it again as the start does.</summary>
    protected static void Relaunch()
    {
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            UnityEngine.Object.Destroy(root);
        Time.timeScale = 1f;
        MyGameManager.flipCounter = MyGameManager.checkPointCounter = 0;
        MyGameManager.isCheckPoint = false;
        EngineHost.SetAxis("Horizontal", 0f);
        Program.Start();
    }

    public void Dispose() => Console.SetOut(console);

    protected string Printed => output.ToString();
    protected int Interstitials => Printed.Split("Ad: interstitial").Length - 1;
    protected static int Cash => SIS.DBManager.GetFunds("cash");
    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Program.Execute(command);
    }

    /// <summary>From the main menu through level 1 and the garage to the ride, its clock started.</summary>
    protected static void Ride() => Do("click Play", "click 1", "click Play", "click OK");

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TextMeshProUGUI>(name).text;
}
