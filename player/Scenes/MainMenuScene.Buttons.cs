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
            SpriteButton(links[i].ToString(), null, -8 + 2 * i, -2.5f, links[i], 1.5f, 1);
        }
        SpriteButton("ChooseLanguage", null, 7.5f, 4, ButtonController.Button.ChooseLanguage, 1.5f, 1);
        foreach (Languages.Language lang in new[] { Languages.Language.English, Languages.Language.Russian })
        {
            ButtonController flag = SpriteButton("Flag" + lang, null, lang == Languages.Language.English ? 6 : 4.5f, 4, ButtonController.Button.Flag, 1.5f, 1);
            flag.GetComponent<Collider2D>().enabled = false;
            menu.flags.Add(flag);
        }

        foreach (SettingsPanel settings in canvas.GetComponentsInChildren<SettingsPanel>(true))
        {
            settings.contains_external_links = true;
        }
        Button like = UIButton("LikeButton", canvas.transform);
        like.onClick.AddListener(like.gameObject.AddComponent<LikeButton>().Action);
        UIButton("WebsiteButton", canvas.transform).gameObject.AddComponent<OpenURL>();
        UIButton("PurchaseButton", canvas.transform).gameObject.AddComponent<PurchaseButton>();
        UIButton("RestorePurchaseButton", canvas.transform).gameObject.AddComponent<RestorePurchaseButton>();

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
        UIButton("PushNews", push.transform, compatibility.NewsBtn);
        UIButton("PushAction", push.transform, compatibility.ActionBtn);
        UIButton("PushMenu", push.transform, compatibility.MenuButton);
    }
}
