using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the host does: a save folder of the test's own, the first scene, taps and frames.
static class Game
{
    public static void NewSave()
    {
        string folder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PROGRAM_PREFS_DIR", folder);
        EngineLoop.Reset();
    }

    // A new start of the app: the game's statics begin anew, as they would in a new process.
    public static void StartTitle()
    {
        MessagePanelComponent.IsCreate = false;
        EngineLoop.Start("TitleScene");
        EngineLoop.Run(0.5f);
    }

    public static void StartLobby()
    {
        StartTitle();
        Tap("TouchButton");
        EngineLoop.Run(1f);
        Assert.NotNull(MainScene.Static);
    }

    public static void Tap(string path)
    {
        GameObject target = EngineLoop.FindActive(path);
        Assert.True(target != null, "no active object at " + path);
        UICamera.Tap(target);
        EngineLoop.Step();
    }

    // Writes an XML text asset where Resources.Load finds it, under a path of the test's own.
    public static string WriteData(string name, string xml)
    {
        string path = "Test/" + name + Guid.NewGuid().ToString("N");
        string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".xml");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, xml);
        return path;
    }
}
