/*
 * Sets BufferManager values the way the scene before would, then starts the road or homecoming
 * scene and follows it by game time. The road checks that direction depends on PreviousScene: from
 * HomeScene the background goes from RoadHome to RoadMarket and ends in MainDepartmentScene, and
 * from the shop it flips the animations, shows Packages and ends in HomeBackScene. The homecoming
 * checks that the present is handed over, opens only after that on a tap, and that both cases
 * return to HomeScene.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoadTests : GameTest
{
    static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Each value is written even when null, so a null George or Present clears whatever an earlier
    /// call left.
    /// </summary>
    void Come(Scenes from, object george = null, object present = null)
    {
        BufferManager.SetVar(BufferManager.Vars.PreviousScene, from);
        BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive, george);
        BufferManager.SetVar(BufferManager.Vars.Present, present);
    }

    [Fact]
    public void J17_RoadDrivesToTheMarketAndBackHomeWithThePackages()
    {
        Come(Scenes.HomeScene, true);
        Start("RoadScene");
        Assert.Null(GameObject.Find("Packages"));
        Assert.Equal("RoadHome", GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        // The background switches at about 6.5 seconds, the engine sound has played by 13.5, and
        // the shop scene is active by 14.5.
        Game.Wait(6.5f);
        Assert.Equal("RoadMarket", GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("RoadScene", Active);
        Game.Wait(7);
        Assert.Contains("sound: Mashina 2", Printed);
        Assert.DoesNotContain("error", Printed);
        Game.Wait(1);
        Assert.Equal("MainDepartmentScene", Active);

        Come(Scenes.MainDepartmentScene, true);
        Start("RoadScene");
        Assert.NotNull(GameObject.Find("Packages"));
        // An x scale of -1 mirrors the animations for the trip back.
        Assert.Equal(-1f, GameObject.Find("Animations").transform.localScale.x);
        Assert.Equal("RoadMarket", GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        Game.Wait(6.5f);
        Assert.Equal("RoadHome", GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        Game.Wait(8);
        Assert.Equal("HomeBackScene", Active);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J18_HomecomingHandsOverThePresentWhichOpensOnATapAndEnds()
    {
        Come(Scenes.RoadScene, false, true);
        Start("HomeBackScene");
        Assert.Contains("music: Loop 4 song", Printed);
        Present present = Object.FindObjectOfType<Present>();
        Assert.NotNull(GameObject.Find("PresentBox"));
        Assert.NotNull(GameObject.Find("GeorgeInHome"));
        // By 15 seconds the present is handed over: the sound has played, its effect is shown and
        // it has no parent any more.
        Game.Wait(15);
        Assert.Contains("sound: hp-16", Printed);
        Assert.True(present.fx.activeSelf);
        Assert.Null(present.transform.parent);
        Game.Tap(present.gameObject);
        Assert.Equal("OpenBox", present.skeleton.state.GetCurrent(0).Animation.Name);
        Game.Wait(5);
        Assert.Contains("sound: hp-17", Printed);
        Assert.Equal("HomeBackScene", Active);
        Game.Wait(5);
        Assert.Equal("HomeScene", Active);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void RoadShowsGeorgeUnlessHeStayedHome()
    {
        Come(Scenes.HomeScene, false);
        Start("RoadScene");
        Assert.Null(GameObject.Find("George"));
        // A null GeorgeIsActive counts as present; only an explicit false hides George.
        Come(Scenes.HomeScene);
        Start("RoadScene");
        Assert.NotNull(GameObject.Find("George"));
    }

    [Fact]
    public void HomecomingWithoutPresentGoesHomeByItself()
    {
        Come(Scenes.RoadScene, true, false);
        Start("HomeBackScene");
        Assert.NotNull(GameObject.Find("GeorgeInSupermarket"));
        Assert.Null(GameObject.Find("GeorgeInHome"));
        Assert.NotNull(GameObject.Find("Pack"));
        Assert.Null(GameObject.Find("PresentBox"));
        Game.Wait(15);
        Assert.Equal("HomeScene", Active);
        Assert.DoesNotContain("hp-16", Printed);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void PresentIgnoresATapBeforeItIsHandedOver()
    {
        Come(Scenes.RoadScene, false, true);
        Start("HomeBackScene");
        Present present = Object.FindObjectOfType<Present>();
        Game.Wait(5);
        Game.Tap(present.gameObject);
        // A tap at 5 seconds, before the handover, starts no animation on track 0, and the box
        // never opens.
        Assert.Null(present.skeleton.state.GetCurrent(0));
        Game.Wait(15);
        Assert.DoesNotContain("hp-17", Printed);
        Assert.Equal("HomeBackScene", Active);
    }
}
