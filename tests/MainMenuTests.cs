/*
 * Drives the main menu from a fresh start: the launch music, the logo slide, push setup appearing
 * only between 3.5 and 4.5 seconds in, and a launch counter in PlayerPrefs that a second Start on
 * the same prefs file raises to 2. It then checks the hard-mode play button's trip to HomeScene,
 * its progress event and the values it leaves in BufferManager.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void J1_StartPlaysMusicSlidesLogoSetsPushUpAndCountsLaunches()
    {
        Start();
        Assert.Contains("music: GameBackground", Printed);
        Assert.Equal(1, PlayerPrefs.GetInt("countOfOpenGame"));
        Game.Wait(3.5f);
        Assert.Equal(3f, GameObject.Find("Logo").transform.position.y, 3);
        Assert.DoesNotContain("push: init", Printed);
        Game.Wait(1f);
        Assert.Contains("push: init", Printed);

        Start();
        Assert.Equal(2, PlayerPrefs.GetInt("countOfOpenGame"));
    }

    [Fact]
    public void J2_PlayStoresModeAndLoadsHomeSceneWithProgress()
    {
        Start();
        float progress = 0;
        SceneLoader.OnLoadProgressChange += p => progress = p;
        Assert.True(Game.Press("PlayHard"));
        Game.Frame();
        Assert.True(GameObject.Find("LoadingBar").activeInHierarchy);
        // WaitFor runs at most seconds*30 frames, so the load gets 30 frames to finish.
        WaitFor(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "HomeScene", 1);
        Assert.False(Game.Press("GeorgeGoesShopping"));
        Game.Frame();
        Assert.Equal(1f, progress);
        Assert.Equal(EnumsOfGame.GameMode.Hard, BufferManager.GetVar(BufferManager.Vars.GameMode));
        Assert.Equal(Scenes.MainMenuScene, BufferManager.GetVar(BufferManager.Vars.PreviousScene));
        Assert.DoesNotContain("error", Printed);
    }
}
