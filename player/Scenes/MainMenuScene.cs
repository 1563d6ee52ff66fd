// MainMenuScene as its scene file would hold it.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static void MainMenuScene()
    {
        Camera();
        GameObject menu = Make("Menu");
        GameObject logo = Make("Logo", menu.transform, 0, 9);
        Art(logo, "logo", 6, 3, false);
        GameObject car = Make("Car", menu.transform, -5, -3);
        Art(car, "car", 3, 2, false);
        MenuController menuController = menu.AddComponent<MenuController>();
        menuController.peppaLogo = logo;
        menuController.car = car;
        menuController.flags = new System.Collections.Generic.List<ButtonController>();
        MainMenuController mainMenu = Make("MainMenuController").AddComponent<MainMenuController>();
        Make("ProjectInformation").AddComponent<ProjectInformation>();

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        PlayButton(canvas.transform, "PlayEasy", EnumsOfGame.GameMode.Easy, mainMenu);
        PlayButton(canvas.transform, "PlayHard", EnumsOfGame.GameMode.Hard, mainMenu);

        GameObject loading = Make("LoadingScreen", canvas.transform);
        loading.AddComponent<FadeContentEnabler>();
        GameObject bar = Make("LoadingBar", loading.transform);
        bar.AddComponent<Image>();
        bar.AddComponent<LoadingIndicator>();

        MenuPanels(menuController, canvas);
        MenuButtons(menuController, canvas);
    }

    /// <summary>Settings, language, pause, quit and rate (MainMenuScene.Panels.cs).</summary>
    static partial void MenuPanels(MenuController menu, GameObject canvas);

    /// <summary>Links, purchase, ads layout, push canvas and the sprite buttons (MainMenuScene.Buttons.cs).</summary>
    static partial void MenuButtons(MenuController menu, GameObject canvas);

    static void PlayButton(Transform parent, string name, EnumsOfGame.GameMode mode, MainMenuController mainMenu)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        PlayButton play = go.AddComponent<PlayButton>();
        play.gameMode = mode;
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(play.PressButton);
        button.onClick.AddListener(mainMenu.Go);
    }
}
