// MainMenuScene as its scene file would hold it: see MainMenuScene.cs.
using FenveFen;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static partial void MenuButtons(MenuController menu, GameObject canvas)
    {
        Make("InputManager").AddComponent<InputManager>().touchInputMask = 1;
        GameObject blocker = Make("TouchBlocker");
        Art(blocker, "blocker", 18, 10);
        blocker.AddComponent<BlockerTouchable>();

        ButtonController.Button[] links =
        {
            ButtonController.Button.MoreGames, ButtonController.Button.Store, ButtonController.Button.WWW,
            ButtonController.Button.FirePatrol, ButtonController.Button.HippoCar, ButtonController.Button.HippoMiniGames,
            ButtonController.Button.HippoCafe, ButtonController.Button.HippoCarnival, ButtonController.Button.ThreePigs,
        };
        for (int i = 0; i < links.Length; i++)
        {
            SpriteButton(links[i].ToString(), links[i], -8 + 2 * i, -2.5f);
        }
        SpriteButton("ChooseLanguage", ButtonController.Button.ChooseLanguage, 7.5f, 4);
        foreach (Languages.Language lang in new[] { Languages.Language.English, Languages.Language.Russian })
        {
            ButtonController flag = SpriteButton("Flag" + lang, ButtonController.Button.Flag, lang == Languages.Language.English ? 6 : 4.5f, 4);
            flag.GetComponent<Collider2D>().enabled = false;
            menu.flags.Add(flag);
        }

        foreach (SettingsPanel settings in canvas.GetComponentsInChildren<SettingsPanel>(true))
        {
            settings.contains_external_links = true;
        }
        Button like = UIButton(canvas.transform, "LikeButton");
        like.onClick.AddListener(like.gameObject.AddComponent<LikeButton>().Action);
        UIButton(canvas.transform, "WebsiteButton").gameObject.AddComponent<OpenURL>();
        UIButton(canvas.transform, "PurchaseButton").gameObject.AddComponent<PurchaseButton>();
        UIButton(canvas.transform, "RestorePurchaseButton").gameObject.AddComponent<RestorePurchaseButton>();

        GameObject banner = Make("BannerPanel", canvas.transform);
        banner.AddComponent<RectTransform>();
        banner.AddComponent<Image>();
        banner.AddComponent<BannerPanelController>();
        Make("BannerCollider").AddComponent<BannerPannelCollider>();
        Make("AdEventsListener").AddComponent<AdEventsListener>();

        GameObject push = Make("PushCanvas");
        push.AddComponent<RectTransform>();
        push.AddComponent<Canvas>();
        PN_CanvasCompatibility compatibility = push.AddComponent<PN_CanvasCompatibility>();
        UIButton(push.transform, "PushNews").onClick.AddListener(compatibility.NewsBtn);
        UIButton(push.transform, "PushAction").onClick.AddListener(compatibility.ActionBtn);
        UIButton(push.transform, "PushMenu").onClick.AddListener(compatibility.MenuButton);
    }

    static ButtonController SpriteButton(string name, ButtonController.Button type, float x, float y)
    {
        GameObject go = Make(name, null, x, y);
        Art(go, "btn_" + name, 1.5f, 1.5f).sortingOrder = 1;
        ButtonController button = go.AddComponent<ButtonController>();
        button.type = type;
        button.sprites = new[] { Sprite.Placeholder("btn_" + name, 1.5f, 1.5f), Sprite.Placeholder("btn_" + name + "_pressed", 1.5f, 1.5f) };
        button.click_sound = AudioClip.Placeholder("click", 0.2f);
        return button;
    }

    static Button UIButton(Transform parent, string name)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<RectTransform>();
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }
}
