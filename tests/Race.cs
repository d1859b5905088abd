using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the start's race scene with fresh engine state, as a new run would; no frame has run yet.
/// </summary>
static class Race
{
    public static InGameNotifier Start(int mode = 1, string env = "01", params string[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var pref in prefs)
            PlayerPrefs.SetString(pref.Split('=')[0], pref.Split('=')[1]);
        Time.timeScale = 1;
        AudioListener.volume = 1;
        InGameNotifier.isGameStarted = false;
        UnityEngine.Random.InitState(7);
        RaceScene.Load(mode, env);
        return RaceScene.Notifier;
    }

    /// <summary>
    /// Starts the race and runs past the countdown.
    /// </summary>
    public static InGameNotifier Started(int mode = 1, params string[] prefs)
    {
        var notifier = Start(mode, "01", prefs);
        RaceScene.Run(3.6f);
        return notifier;
    }

    public static BP_TransformCarController Car { get { return RaceScene.Car; } }

    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
