// MainMenuScene as its scene file would hold it: see MainMenuScene.cs.
// Settings, language, quit and rate; and the game scenes' pause parts: PausePanel (the shop) and PanelPause (home).
using System;
using FenveFen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static partial void MenuPanels(MenuController menu, GameObject canvas)
    {
        Transform c = canvas.transform;

        SettingsPanel settings = PanelsDialog<SettingsPanel>(c, "Settings");
        PanelsButton(c, "SettingsButton", settings.OpenSettingsPannel);
        foreach (AudioToggle.Toggles type in Enum.GetValues(typeof(AudioToggle.Toggles)))
        {
            PanelsToggle(settings.pannel, type.ToString()).AddComponent<AudioToggle>().ToggleType = type;
        }

        GameObject langPanel = PanelsUi("LangPanel", c, 200, 300);
        SlidingPanel sliding = langPanel.AddComponent<SlidingPanel>();
        sliding.slide_direction = new Vector2(0, -1);
        ScrollRect scroll = PanelsUi("LangScroll", langPanel.transform, 200, 300).AddComponent<ScrollRect>();
        scroll.horizontal = false;
        GameObject content = PanelsUi("LangContent", scroll.transform, 200, 300);
        scroll.content = content.GetComponent<RectTransform>();
        ToggleGroup group = content.AddComponent<ToggleGroup>();
        Array langs = Enum.GetValues(typeof(Languages.Language));
        Sprite[] icons = new Sprite[langs.Length];
        foreach (Languages.Language lang in langs)
        {
            icons[(int)lang] = Sprite.Placeholder(lang.ToString());
            GameObject go = PanelsToggle(content.transform, lang.ToString());
            Toggle toggle = go.GetComponent<Toggle>();
            toggle.group = group;
            toggle.isOn = lang == 0;
            ((Image)toggle.targetGraphic).sprite = icons[(int)lang];
            go.AddComponent<LangToggle>().lang = lang;
        }
        PanelsButton(c, "LangButton", sliding.ShowMenu).AddComponent<LangButton>().lang_array = icons;

        GameObject quitCanvas = PanelsUi("QuitCanvas", null, 1920, 1080);
        quitCanvas.AddComponent<Canvas>().sortingOrder = 10;
        QuitMenu quit = quitCanvas.AddComponent<QuitMenu>();
        quit.PanelRaycaster = quitCanvas.AddComponent<GraphicRaycaster>();
        quitCanvas.AddComponent<KeyListener>();
        quit.BackObject = PanelsUi("QuitBack", quitCanvas.transform, 1920, 1080);
        quit.BackPanel = quit.BackObject.AddComponent<Image>();
        quit.QuitMenuPanel = PanelsUi("QuitMenuPanel", quitCanvas.transform, 800, 500).GetComponent<RectTransform>();
        PanelsButton(quit.QuitMenuPanel, "QuitOk", quit.OkPressed);
        PanelsButton(quit.QuitMenuPanel, "QuitCancel", quit.CancelPressed);

        GameObject rateObject = PanelsUi("RateMe", c);
        RateMeDialog rate = rateObject.AddComponent<RateMeDialog>();
        rate.dialog = PanelsUi("RateDialog", rateObject.transform, 800, 500);
        PanelsButton(rate.dialog.transform, "RateNow", rate.RateNow);
        PanelsButton(rate.dialog.transform, "RateLater", rate.RateLater);
        GameObject rateUs = PanelsButton(c, "RateUs");
        rateUs.GetComponent<Button>().onClick.AddListener(rateUs.AddComponent<ShowRateMe>().Action);
    }

    /// <summary>The pause dialog, its pause, toggle and resume buttons and the Escape key's listener (the shop).</summary>
    static void PauseDialog(Transform c)
    {
        c.gameObject.AddComponent<KeyListener>();
        PanelsButton(c, "PauseButton").AddComponent<PauseButton>().pause = true;
        PanelsButton(c, "PauseToggle").AddComponent<PauseToggleButton>();
        PausePanel pause = PanelsDialog<PausePanel>(c, "Pause");
        PanelsButton(pause.pannel, "Resume").AddComponent<PauseButton>().pause = false;
    }

    /// <summary>The game's pause button with its panel and blocker (home).</summary>
    static void GamePausePanel(Transform c)
    {
        GameObject panelPauseObject = PanelsUi("PanelPause", c);
        PanelPause panelPause = panelPauseObject.AddComponent<PanelPause>();
        panelPause.pannel = PanelsUi("PanelPausePannel", panelPauseObject.transform, 800, 600).GetComponent<RectTransform>();
        panelPause.blocker = PanelsBlocker(panelPauseObject.transform, "PanelPauseBlocker");
        PanelsButton(c, "PanelPauseButton", panelPause.OpenSettingsPannel);
    }

    static GameObject PanelsUi(string name, Transform parent, float width = 100, float height = 100)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return go;
    }

    static GameObject PanelsButton(Transform parent, string name, UnityAction onClick = null)
    {
        GameObject go = UIButton(name, parent, onClick).gameObject;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        go.AddComponent<ButtonClickSound>();
        return go;
    }

    static GameObject PanelsToggle(Transform parent, string name)
    {
        GameObject go = PanelsUi(name, parent);
        go.AddComponent<Toggle>().targetGraphic = go.AddComponent<Image>();
        go.AddComponent<ButtonClickSound>();
        return go;
    }

    /// <summary>A full-screen Image that takes the clicks behind a panel (the Button lets a press reach it).</summary>
    static GameObject PanelsBlocker(Transform parent, string name)
    {
        GameObject go = PanelsUi(name, parent, 1920, 1080);
        go.SetActive(false);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<CanvasBlocker>();
        return go;
    }

    static T PanelsDialog<T>(Transform parent, string name) where T : DialoguePanel
    {
        GameObject go = PanelsUi(name, parent);
        T panel = go.AddComponent<T>();
        panel.blocker = PanelsBlocker(go.transform, name + "Blocker");
        panel.pannel = PanelsUi(name + "Pannel", go.transform, 800, 600).GetComponent<RectTransform>();
        return panel;
    }
}
