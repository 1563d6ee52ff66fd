using System;
using System.IO;
using UnityEngine;
using Xunit;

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

    /// <summary>Arrives from the road in the shop, with the tasks HomeScene made.</summary>
    protected void StartShop(bool george = false)
    {
        Start("Push");
        BufferManager.SetVar(BufferManager.Vars.PreviousScene, FenveFen.Scenes.RoadScene);
        BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive, george);
        SceneBuilders.LoadWithHomeTasks("MainDepartmentScene");
        Game.Frame();
    }

    protected string Printed => Output.ToString();

    /// <summary>Steps frames until the condition holds, for at most that many seconds of game time.</summary>
    protected static void WaitFor(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; i < seconds * 30 && !condition(); i++)
        {
            Game.Frame();
        }
        Assert.True(condition());
    }

    public void Dispose()
    {
        Host.Reset();
        File.Delete(PrefsPath);
    }
}
