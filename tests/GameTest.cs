using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game in a clean world with its own PlayerPrefs file and keeps what it prints.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "supermarket-" + Guid.NewGuid() + ".prefs");

    protected void Start(string scene = "MainMenuScene")
    {
        Game.Start(scene, PrefsPath, Output);
        Game.Frame();
    }

    protected string Printed => Output.ToString();

    public void Dispose()
    {
        Host.Reset();
        File.Delete(PrefsPath);
    }
}
