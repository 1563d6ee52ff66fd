/*
 * Taps, presses and raw touches drive the main menu's buttons, and each test checks the printed
 * log, PlayerPrefs and component state they change. The shared helpers count literal log text,
 * feed a touch at a world point and step one frame so it is handled, and read a button's current
 * sprite. Ad tests first clear the static handler fields of AdsInterop, so listeners left by
 * earlier Start calls in the same process do not react to the raised events. Tests that read whole
 * log lines strip carriage returns so expected "\n" text matches on every platform.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using FenveFen;
using UnityEngine;
using Xunit;

public class MenuButtonsTests : GameTest
{
    /// <summary>
    /// PlayerPrefs key that records the ad-removal purchase; the tests set it to 1 to turn ads off
    /// for the next Start.
    /// </summary>
    const string AdmobKey = "BillingManager:Product:SKU_ADMOB";

    /// <summary>
    /// Regex.Escape makes the text match literally, so dots, slashes and question marks in logged
    /// addresses are not read as patterns.
    /// </summary>
    int Count(string text) => Regex.Matches(Printed, Regex.Escape(text)).Count;

    static void Touch(Vector2 world, TouchPhase phase)
    {
        // The frame step is what lets the input system see this touch before the caller asserts on
        // its effect.
        Host.Touch(Game.ToScreen(world), phase);
        Game.Frame();
    }

    static string SpriteOf(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>Starts the menu as a new app would, without the ad event handlers of the listeners earlier starts left.</summary>
    void StartWithoutOldAdListeners()
    {
        // Every static non-public field of AdsInterop is nulled, which drops each handler list
        // that earlier menu starts subscribed to.
        foreach (FieldInfo handlers in typeof(AdsInterop).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            handlers.SetValue(null, null);
        }
        Start();
    }

    [Fact]
    public void J8_LinkButtonsOpenTheirAddressesAndCrossPromotionLogsAnalytics()
    {
        Start();
        // Nine taps should give nine opened addresses but only seven analytics lines, so two of
        // these buttons open without logging analytics.
        foreach (string name in new[] { "MoreGames", "Store", "WWW", "FirePatrol", "HippoCar", "HippoMiniGames", "HippoCafe", "HippoCarnival", "ThreePigs" })
        {
            Game.Tap(GameObject.Find(name));
        }
        Assert.Contains("open: market://search?q=pub:Example+Publisher", Printed);
        Assert.Contains("open: http://www.jalnevan.example/", Printed);
        // The analytics line must directly follow its open line, which shows the log is written
        // right after the address is opened.
        Assert.Contains("open: market://details?id=com.talvelin.ThreePigs\nanalytics: OpenURL: com.talvelin.ThreePigs MoreGames", Printed.Replace("\r", ""));
        Assert.Equal(9, Count("open: "));
        Assert.Equal(7, Count("analytics: OpenURL: "));

        Assert.True(Game.Press("LikeButton"));
        Assert.True(Game.Press("WebsiteButton"));
        Assert.Contains("open: market://details?id=" + Application.bundleIdentifier, Printed);
        Assert.Contains("open: http://www.developer.example/", Printed);

        // The private links list is read by reflection to check that the settings panel adds
        // itself while open and that closing it through the blocker removes it again, leaving the
        // list empty.
        var links = (List<IExternalLink>)typeof(ExternalLinksManager).GetField("links", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ExternalLinksManager.Instance);
        SettingsPanel settings = UnityEngine.Object.FindObjectOfType<SettingsPanel>();
        Assert.True(Game.Press("SettingsButton"));
        Assert.Equal(new IExternalLink[] { settings }, links);
        Assert.True(Game.Press("SettingsBlocker"));
        Assert.Empty(links);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J9_PurchaseFailsUnpaidSoAdsStayOnUntilTheProductIsRecorded()
    {
        Start();
        Assert.Null(GameObject.Find("RestorePurchaseButton"));
        // Billing is never initialized here, so the purchase fails, nothing is written under the
        // key, ads stay enabled and the button remains.
        Assert.True(Game.Press("PurchaseButton"));
        Assert.Contains("error: BillingManager: SKU_ADMOB purchase failed, not initialized", Printed);
        Assert.False(PlayerPrefs.HasKey(AdmobKey));
        Assert.True(ManagerGoogle.Instance.IsAdmobEnabled());
        Assert.NotNull(GameObject.Find("PurchaseButton"));

        // The purchase record is read at start, so the restart is needed before the button goes
        // and ads turn off.
        PlayerPrefs.SetInt(AdmobKey, 1);
        Start();
        Assert.Null(GameObject.Find("PurchaseButton"));
        Assert.False(ManagerGoogle.Instance.IsAdmobEnabled());
    }

    [Fact]
    public void J10_BannerLayoutFollowsAdsSwitchAndBannerEvents()
    {
        Start();
        // The key is set after a first Start so the restart below begins with ads off and both
        // banner sizes at zero.
        PlayerPrefs.SetInt(AdmobKey, 1);
        StartWithoutOldAdListeners();
        RectTransform panel = (RectTransform)GameObject.Find("BannerPanel").transform;
        BoxCollider2D box = GameObject.Find("BannerCollider").GetComponent<BoxCollider2D>();
        Assert.Equal(Vector2.zero, panel.sizeDelta);
        Assert.Equal(Vector2.zero, box.size);

        int raised = 0;
        Action<bool> count = on => raised++;
        ManagerGoogle.OnAdsEnabled += count;
        // The second EnableAdmob call must not raise OnAdsEnabled again; raised stays at 1 because
        // ads are already on after the first call.
        ManagerGoogle.Instance.EnableAdmob();
        ManagerGoogle.Instance.EnableAdmob();
        ManagerGoogle.OnAdsEnabled -= count;
        Assert.Equal(1, raised);
        Assert.Equal(new Vector2(746, 108), panel.sizeDelta);
        Assert.Equal(new Vector2(0.5f, 0), panel.anchorMin);
        Assert.Equal(new Vector2(0.5f, 0), panel.pivot);
        Assert.Equal(new Vector2(0, -9), panel.anchoredPosition);
        // The collider keeps the panel's shape at a height of one unit: 746/108 gives a width of
        // about 6.907, checked to three decimals.
        Assert.Equal(746f / 108, box.size.x, 3);
        Assert.Equal(1f, box.size.y, 3);
        Assert.Equal(90f / 216, box.offset.y, 3);
        Assert.Equal(-5f, box.transform.position.y, 3);

        // Each banner event is checked on its own: the size is zeroed first, so a restored 746 by
        // 108 shows that this event alone laid the panel out again.
        foreach (Action raise in new Action[] { () => AdsInterop.RaiseShowBannerAd(true), AdsInterop.RaiseHideBannerAd,
            () => AdsInterop.RaiseRefreshBannerAd(AdsInterop.AdPosition.Bottom_Centered, AdsInterop.AdSize.Smart_banner) })
        {
            panel.sizeDelta = Vector2.zero;
            raise();
            Assert.Equal(new Vector2(746, 108), panel.sizeDelta);
        }

        var events = new List<string>();
        Action<string, AdEventsListener.EventSource, bool> record = (net, src, on) => events.Add(net + " " + src + " " + on);
        AdEventsListener.OnAdEvent += record;
        AdsInterop.RaiseBannerEvent("admob", true);
        AdEventsListener.OnAdEvent -= record;
        Assert.Equal(new[] { "admob Banner True" }, events);
        // GetAdReady maps each network name to its last reported flag for the given source.
        Assert.True(AdEventsListener.Instance.GetAdReady(AdEventsListener.EventSource.Banner)["admob"]);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J11_PushCanvasRunsActionGoesToMenuAndOpensNewsOnlyWhenThereIsSome()
    {
        // News is turned off before Start, so the first PushNews press has nothing to show and the
        // menu stays active.
        ObtavelPushService.GiveNews(false);
        Start();
        Assert.True(Game.Press("PushAction"));
        Assert.Contains("ActionBtn\npush: no action", Printed.Replace("\r", ""));
        Assert.True(Game.Press("PushMenu"));
        Game.Wait(1);
        // One MainMenuScene line comes from Start and one from the PushMenu reload.
        Assert.Equal(2, Count("scene: MainMenuScene"));

        Assert.True(Game.Press("PushNews"));
        Game.Wait(1);
        Assert.Equal("MainMenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The static news flag outlives the test, and tests share one process, so finally turns it
        // back off even if the press fails.
        try
        {
            ObtavelPushService.GiveNews(true);
            Assert.True(Game.Press("PushNews"));
            Game.Wait(1);
        }
        finally
        {
            ObtavelPushService.GiveNews(false);
        }
        Assert.Contains("push: show news", Printed);
        Assert.Equal("Push", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J12_SpriteButtonFiresOnReleaseChooseLanguageShowsFlagsBlockerHoldsFocus()
    {
        Start();
        Vector2 store = GameObject.Find("Store").transform.position;
        Assert.Equal("btn_Store", SpriteOf("Store"));
        // The pressed sprite shows on Began, but the link opens only on Ended, after the click
        // sound.
        Touch(store, TouchPhase.Began);
        Assert.Equal("btn_Store_pressed", SpriteOf("Store"));
        Assert.DoesNotContain("open:", Printed);
        Touch(store, TouchPhase.Ended);
        Assert.Equal("btn_Store", SpriteOf("Store"));
        Assert.Contains("sound: click\nopen: market://details?id=com.talteTra.Babyshop", Printed.Replace("\r", ""));

        GameObject choose = GameObject.Find("ChooseLanguage");
        Game.Tap(choose);
        // After 0.2 seconds the chooser has shrunk to zero and lost its collider, while every
        // flag's collider is on.
        Game.Wait(0.2f);
        Assert.Equal(Vector3.zero, choose.transform.localScale);
        Assert.False(choose.GetComponent<Collider2D>().enabled);
        Assert.All(MenuController.Instance.flags, f => Assert.True(f.GetComponent<Collider2D>().enabled));
        Game.Tap(GameObject.Find("FlagRussian"));
        // Three clicks are expected: the Store button, the language chooser and the Russian flag.
        Assert.Equal(3, Count("sound: click"));

        BlockerTouchable blocker = GameObject.Find("TouchBlocker").GetComponent<BlockerTouchable>();
        // A touch at the world origin lands on the blocker, which holds focus from Began until
        // Ended.
        Touch(Vector2.zero, TouchPhase.Began);
        Assert.True(blocker.IsFocused());
        Assert.True(InputManager.Instance.HasFocusedObjects());
        Touch(Vector2.zero, TouchPhase.Ended);
        Assert.False(blocker.IsFocused());
        Assert.False(InputManager.Instance.HasFocusedObjects());
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void SpriteButton_DraggedOffOrCancelledFiresNothingAndLockedFlagsTakeNoTouch()
    {
        Start();
        Vector2 store = GameObject.Find("Store").transform.position;
        Vector2 off = store + new Vector2(0, 2);
        // Moving off the button drops the pressed sprite and moving back restores it; ending the
        // touch off the button opens nothing.
        Touch(store, TouchPhase.Began);
        Touch(off, TouchPhase.Moved);
        Assert.Equal("btn_Store", SpriteOf("Store"));
        Touch(store, TouchPhase.Moved);
        Assert.Equal("btn_Store_pressed", SpriteOf("Store"));
        Touch(off, TouchPhase.Moved);
        Touch(off, TouchPhase.Ended);

        Touch(store, TouchPhase.Began);
        // A cancelled touch resets the sprite without firing, and a tap beside the button opens
        // nothing either.
        Touch(store, TouchPhase.Canceled);
        Assert.Equal("btn_Store", SpriteOf("Store"));
        Game.Tap(off);
        Assert.DoesNotContain("open:", Printed);

        GameObject flag = GameObject.Find("FlagEnglish");
        // Flags are off before the chooser is opened, and right after tapping it, with no wait,
        // the flag's collider is still off, so the only click counted is the chooser's.
        Game.Tap(flag);
        Game.Tap(GameObject.Find("ChooseLanguage"));
        Assert.False(flag.GetComponent<Collider2D>().enabled);
        Game.Tap(flag);
        Assert.Equal(1, Count("sound: click"));
    }

    [Fact]
    public void AdEventsListener_KeepsLatestReadinessPerNetworkAndSourceAcrossMenuReloads()
    {
        // The menu is loaded a second time so the listener is checked after a reload; four
        // recorded events for four raised ones mean no duplicate handlers.
        StartWithoutOldAdListeners();
        Assert.True(Game.Press("PushMenu"));
        Game.Wait(1);
        var events = new List<string>();
        Action<string, AdEventsListener.EventSource, bool> record = (net, src, on) => events.Add(net + " " + src + " " + on);
        AdEventsListener.OnAdEvent += record;
        AdsInterop.RaiseBannerEvent("admob", true);
        AdsInterop.RaiseBannerEvent("unity", false);
        AdsInterop.RaiseRewardedEvent("unity", true);
        // The banner counts as ready while any network reports it ready: admob true outweighs
        // unity false until admob turns false.
        bool bannerReady = AdEventsListener.Instance.GetSrcReady(AdEventsListener.EventSource.Banner);
        AdsInterop.RaiseBannerEvent("admob", false);
        AdEventsListener.OnAdEvent -= record;

        Assert.Equal(4, events.Count);
        Assert.True(bannerReady);
        Assert.False(AdEventsListener.Instance.GetSrcReady(AdEventsListener.EventSource.Banner));
        Assert.True(AdEventsListener.Instance.GetSrcReady(AdEventsListener.EventSource.Rewarded));
        Assert.False(AdEventsListener.Instance.GetSrcReady(AdEventsListener.EventSource.Interstitial));
        // Banner keeps one entry per network, the latest value, so admob and unity give two;
        // Interstitial was never reported and reads not ready.
        Assert.Equal(2, AdEventsListener.Instance.GetAdReady(AdEventsListener.EventSource.Banner).Count);
    }
}
