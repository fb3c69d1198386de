using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one process-wide world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSupport
{
    /// <summary>A new empty folder, made the PlayerPrefs folder.</summary>
    public static string FreshPrefs()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Engine.PrefsFolder = dir;
        return dir;
    }

    /// <summary>As in the player, the scene builder makes a loaded scene's objects before anything else hears of
    /// the load, and the game starts with scene Intro (which makes the managers, the event settings among them).</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void StartAsThePlayerDoes()
    {
        Engine.SceneBuilder = Scenes.Build;
        FreshPrefs();
        LoadScene("Intro");
    }

    /// <summary>Loads a scene and runs a second.</summary>
    public static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
        Engine.Run(1f);
    }

    /// <summary>Starts scene Level on a stage, as the level popup's play button does, and runs until play waits for the player.</summary>
    public static void PlayStage(int stageID)
    {
        PWorldMapManager.Inst.playStageIndex = stageID - 1;
        LoadScene("Level");
        RunUntilIdle();
    }

    /// <summary>Runs frames until play is idle (at most a minute of game time).</summary>
    public static void RunUntilIdle()
    {
        for (int i = 0; i < 3600 && PPlayManager.Inst.state != PPlayManager.E_STATE.Idle; ++i) Engine.Step();
        Engine.Step();
    }

    /// <summary>Runs the player as its own process on a prefs folder, typing the commands; returns what it printed.</summary>
    public static string RunPlayer(string prefs, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
        start.ArgumentList.Add("--prefs");
        start.ArgumentList.Add(prefs);
        using (Process p = Process.Start(start))
        {
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            Assert.True(p.WaitForExit(120000), "the player did not end");
            Assert.Equal(0, p.ExitCode);
            return output;
        }
    }
}
