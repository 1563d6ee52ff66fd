/*
 * Drives the menu scenes through a simulated host by pressing named buttons, sending keys and
 * waiting in simulated seconds. It then checks panel state, stored settings and the accumulated
 * Printed log. Each test begins with Start, StartShop or Start with a scene name; a second Start
 * call checks what a restart keeps. Panels are looked up by name with a tree walk, and the log is
 * sliced at a saved length so a check covers only what a later step printed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using DG.Tweening;
using FenveFen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuPanelsTests : GameTest
{
    /// <summary>An object of the scene by name, inactive ones too.</summary>
    static GameObject Find(string name)
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => Find(t, name)).First(t => t != null).gameObject;
    }

    /// <summary>
    /// Pre-order search: the node itself is tested before its children, and children in sibling
    /// order. Null means nothing in this subtree matched.
    /// </summary>
    static Transform Find(Transform t, string name)
    {
        if (t.name == name)
        {
            return t;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Find(t.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// mark must be a length of Printed taken earlier in the same test; the result is only the text
    /// printed since then.
    /// </summary>
    string PrintedSince(int mark) => Printed.Substring(mark);

    [Fact]
    public void J3_SettingsSwitchOffSoundsAndVibroAndBlockerCloses()
    {
        Start();
        GameObject pannel = Find("SettingsPannel");
        Assert.True(Game.Press("SettingsButton"));
        // Pressing the settings button logs its click sound and then a vibrate line. Carriage
        // returns are stripped so the newline between the two lines matches on any platform.
        Assert.Contains("sound: Button - Click\nvibrate", Printed.Replace("\r", ""));
        // 0.3 s lets the opening scale tween finish; the panel is expected at full scale 1 on x
        // afterwards.
        Game.Wait(0.3f);
        Assert.True(pannel.activeInHierarchy);
        Assert.Equal(1f, pannel.transform.localScale.x, 3);
        Assert.False(Find("Music").activeSelf);

        Assert.True(Game.Press("Sounds"));
        Assert.True(Game.Press("Vibro"));
        Assert.False(GameSettings.IsSoundsEnabled());
        Assert.False(GameSettings.IsVibroEnabled());
        // Mark the log here so the later checks see only what the second settings press prints
        // after sounds and vibration were turned off.
        int mark = Printed.Length;
        Assert.True(Game.Press("SettingsBlocker"));
        Game.Wait(0.3f);
        Assert.False(pannel.activeSelf);
        Assert.False(Find("SettingsBlocker").activeSelf);
        // Closing must leave every object whose name ends in Pannel at scale 0 on x, not just this
        // panel.
        Assert.All(Object.FindObjectsOfType<RectTransform>().Where(t => t.name.EndsWith("Pannel")), t => Assert.Equal(0f, t.localScale.x));
        Assert.True(Game.Press("SettingsButton"));
        // With both settings off, reopening must print neither a sound line nor a vibrate line.
        Assert.DoesNotContain("sound:", PrintedSince(mark));
        Assert.DoesNotContain("vibrate", PrintedSince(mark));
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J4_LanguageToggleSetsLanguageAndIconAndIsKept()
    {
        Start();
        Image icon = Find("LangButton").GetComponent<Image>();
        Assert.Equal("English", icon.sprite.name);
        Assert.True(Game.Press("LangButton"));
        // After 0.6 s the language list has slid down to a local y of -300.
        Game.Wait(0.6f);
        Assert.Equal(-300f, Find("LangPanel").transform.localPosition.y, 3);
        Assert.True(Game.Press("Russian"));
        Assert.Equal(Languages.Language.Russian, Languages.GetLanguage());
        Assert.Equal("Russian", icon.sprite.name);
        Assert.False(Find("English").GetComponent<Toggle>().isOn);

        // Starting again checks that the chosen language, its icon and both toggle states survive
        // the restart rather than falling back to English.
        Start();
        Assert.Equal("Russian", Find("LangButton").GetComponent<Image>().sprite.name);
        Assert.True(Find("Russian").GetComponent<Toggle>().isOn);
        Assert.False(Find("English").GetComponent<Toggle>().isOn);
        Assert.Equal(Languages.Language.Russian, Languages.GetLanguage());
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J3_TheBlockerReportsTheCanvasUnlockedWhenTheSettingsClose()
    {
        Start();
        // locked starts as null, so Assert.True fails if no event arrived at all. The handler is
        // removed before the final assert so later tests do not keep writing into this local.
        bool? locked = null;
        CanvasBlocker.Callback record = l => locked = l;
        CanvasBlocker.OnCanvasLocked += record;
        Assert.True(Game.Press("SettingsButton"));
        Assert.True(locked);
        Game.Wait(0.3f);
        Assert.True(Game.Press("SettingsBlocker"));
        Game.Wait(0.3f);
        CanvasBlocker.OnCanvasLocked -= record;
        Assert.False(locked);
    }

    /// <summary>The editor's SpawnAllToggles action: no frame runs there to finish a deferred Destroy.</summary>
    [Fact]
    public void J4_SpawnAllTogglesLeavesOneTogglePerLanguageAtOnce()
    {
        // SpawnToggles is private, so it is invoked by reflection with a cloned English toggle as
        // the prefab. The child count must equal the number of languages right after the call, so
        // old toggles must already be gone without any frame running.
        Start();
        LangButton button = Find("LangButton").GetComponent<LangButton>();
        button.toggles_parrent = Find("LangContent").transform;
        button.toggle_prefab = Object.Instantiate(Find("English"));
        typeof(LangButton).GetMethod("SpawnToggles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(button, null);
        Assert.Equal(System.Enum.GetValues(typeof(Languages.Language)).Length, button.toggles_parrent.childCount);
    }

    [Fact]
    public void J5_PauseInTheShopStopsTimeShowsPanelOnUnscaledTimeAndEscapeResumes()
    {
        StartShop();
        GameObject pannel = Find("PausePannel");
        Assert.True(Game.Press("PauseButton"));
        Assert.True(PauseManager.Instance.IsPaused());
        // Pausing sets Time.timeScale to 0, yet the panel still reaches scale 1 after 0.3 s, so
        // its tween cannot depend on scaled time.
        Assert.Equal(0f, Time.timeScale);
        Game.Wait(0.3f);
        Assert.Equal(1f, pannel.transform.localScale.x, 3);

        Game.Key(KeyCode.Escape);
        Assert.False(PauseManager.Instance.IsPaused());
        Assert.Equal(1f, Time.timeScale);
        Game.Wait(0.3f);
        Assert.False(pannel.activeSelf);

        // A second way in and out: PauseToggle pauses and the Resume button unpauses and restores
        // time scale 1.
        Assert.True(Game.Press("PauseToggle"));
        Assert.True(PauseManager.Instance.IsPaused());
        Game.Wait(0.3f);
        Assert.True(Game.Press("Resume"));
        Assert.False(PauseManager.Instance.IsPaused());
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J6_EscapeSlidesQuitMenuInCancelOutOkQuits()
    {
        Start();
        bool quit = false;
        // Host.Quit is swapped for a flag setter so quitting does not end the run. The original is
        // restored before the final asserts.
        System.Action exit = Host.Quit;
        Host.Quit = () => quit = true;
        Transform panel = Find("QuitMenuPanel").transform;
        // Before Escape the OK button cannot be pressed, so Press returns false.
        Assert.False(Game.Press("QuitOk"));
        Game.Key(KeyCode.Escape);
        Game.Wait(0.3f);
        // The panel rests at y 1000 when hidden and slides to 0 when shown. The backdrop fades to
        // alpha 0.8 while time keeps running at scale 1.
        Assert.Equal(0f, panel.localPosition.y, 3);
        Assert.True(Find("QuitBack").activeSelf);
        Assert.Equal(0.8f, Find("QuitBack").GetComponent<Image>().color.a, 3);
        Assert.Equal(1f, Time.timeScale);

        Assert.True(Game.Press("QuitCancel"));
        Game.Wait(0.3f);
        Assert.Equal(1000f, panel.localPosition.y, 3);
        Assert.False(Find("QuitBack").activeSelf);
        Assert.False(quit);
        Assert.Equal(1f, Time.timeScale);

        Game.Key(KeyCode.Escape);
        Game.Wait(0.3f);
        Assert.True(Game.Press("QuitOk"));
        Host.Quit = exit;
        Assert.True(quit);
        Assert.Contains("quit", Printed);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J7_RateNowOpensStoreAndStopsAskingRateLaterHides()
    {
        Start();
        GameObject dialog = Find("RateDialog");
        Assert.True(Game.Press("RateUs"));
        Assert.True(dialog.activeSelf);
        Assert.True(Game.Press("RateLater"));
        Assert.False(dialog.activeSelf);
        Assert.True(Game.Press("RateUs"));
        // Rate now logs an open line and closes the dialog. After that, RateUs no longer shows it,
        // and still does not after a restart, so the choice is stored.
        Assert.True(Game.Press("RateNow"));
        Assert.Contains("open: market://details?id=com.example.shopgame", Printed);
        Assert.False(dialog.activeSelf);
        Assert.True(Game.Press("RateUs"));
        Assert.False(dialog.activeSelf);

        Start();
        Assert.True(Game.Press("RateUs"));
        Assert.False(Find("RateDialog").activeSelf);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void AudioTogglesShowStoredSettingsSilentlyAndWithoutWritingBack()
    {
        Start();
        // Sounds are disabled straight in stored settings before the panel opens. The toggles read
        // inverted: Sounds is on while sounds are off, and Vibro is off while vibration stays
        // enabled.
        GameSettings.EnableSounds(false);
        int mark = Printed.Length;
        Assert.True(Game.Press("SettingsButton"));
        Assert.True(Find("Sounds").GetComponent<Toggle>().isOn);
        Assert.False(Find("Vibro").GetComponent<Toggle>().isOn);
        Assert.False(GameSettings.IsSoundsEnabled());
        // Showing stored values must not fire the toggles' handlers: sounds stay disabled, and
        // exactly one vibrate line appears, the one from the button press itself.
        Assert.Single(Regex.Matches(PrintedSince(mark), "vibrate"));

        // A real press flips the toggle and so writes back, re-enabling sounds.
        Assert.True(Game.Press("Sounds"));
        Assert.True(GameSettings.IsSoundsEnabled());
    }

    [Fact]
    public void PauseEndsOnBlockerClickAndWhenThePanelIsDisabled()
    {
        StartShop();
        Assert.True(Game.Press("PauseButton"));
        Game.Wait(0.3f);
        // Clicking the blocker behind the panel resumes at once, with no wait needed.
        Assert.True(Game.Press("PauseBlocker"));
        Assert.False(PauseManager.Instance.IsPaused());
        Assert.Equal(1f, Time.timeScale);

        Assert.True(Game.Press("PauseButton"));
        // Deactivating the Pause object, without any press, must also end the pause and restore
        // time scale 1.
        Find("Pause").SetActive(false);
        Assert.False(PauseManager.Instance.IsPaused());
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void PanelPauseAtHomeStopsTimeAndSoundsUntilItsBlockerIsClicked()
    {
        Start("HomeScene");
        AudioController.PlaySound("Engine", true);
        // The engine source is found by clip name among the AudioController's sources so the test
        // can see it stop and resume.
        AudioSource engine = Find("AudioController").GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "Engine");
        Transform pannel = Find("PanelPausePannel").transform;
        Assert.True(Game.Press("PanelPauseButton"));
        Game.Wait(0.3f);
        Assert.Equal(1f, pannel.localScale.x, 3);
        // Both Unity's and DOTween's time scales drop to 0, yet the panel still reaches scale 1
        // within 0.3 s.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, DOTween.timeScale);
        Assert.False(engine.isPlaying);

        Assert.True(Game.Press("PanelPauseBlocker"));
        // Time resumes on the click itself, while the panel shrinks and its blocker hides over the
        // next 0.3 s.
        Assert.Equal(1f, Time.timeScale);
        Game.Wait(0.3f);
        Assert.Equal(0f, pannel.localScale.x, 3);
        Assert.False(Find("PanelPauseBlocker").activeSelf);
        Assert.True(engine.isPlaying);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void QuitMenuIgnoresEscapeWhileItMoves()
    {
        Start();
        // The second Escape arrives while the panel is still sliding in. The menu must still end
        // open at y 0 with its backdrop shown.
        Game.Key(KeyCode.Escape);
        Game.Key(KeyCode.Escape);
        Game.Wait(0.3f);
        Assert.Equal(0f, Find("QuitMenuPanel").transform.localPosition.y, 3);
        Assert.True(Find("QuitBack").activeSelf);
    }
}
