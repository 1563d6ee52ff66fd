// VegetablesAndFruitsScene as its scene file would hold it.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Builds the fruit and vegetable scene in order: inactive templates first, then two shelf,
    /// libra and socket sets whose x values are 30 apart, then the players and George. The tutorial
    /// comes last because it looks up buttons by the names VegLibra gave them.
    /// </summary>
    static void VegetablesAndFruitsScene()
    {
        Camera();
        Make("InputManager").AddComponent<InputManager>().touchInputMask = 1;
        var scene = Make("VegetablesAndFruitsSceneController").AddComponent<VegetablesAndFruitsSceneController>();
        GameObject prefabs = Make("Prefabs");
        // Children of an inactive object are inactive too, so the Good, Package and Check
        // templates stay hidden and idle, and GameObject.Find does not see them.
        prefabs.SetActive(false);

        GameObject good = Make("Good", prefabs.transform);
        // The sorting orders stack the good at 2 under the package at 8, and both under the check
        // at 20.
        good.AddComponent<SpriteRenderer>().sortingOrder = 2;
        good.AddComponent<BoxCollider2D>();
        good.AddComponent<GoodController>();
        GameObject package = Make("Package", prefabs.transform);
        Art(package, "bag_open", 1.5f, 1.5f, false).sortingOrder = 8;
        package.AddComponent<GoodController>();
        Make("CheckPlace", package.transform, 0, -0.2f);
        GameObject check = Make("Check", prefabs.transform);
        Art(check, "check", 0.6f, 0.8f).sortingOrder = 20;
        check.AddComponent<Check>();

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        scene.goodPrefab = good;
        scene.packagePrefab = package;
        scene.spritePack = Sprite.Placeholder("bag_closed", 1.5f, 1.5f);
        // Fruits comes before Vegetable both here and in shelves, so index i of the two lists
        // belongs to one shelf.
        scene.jsonDataShelves = new[] { ShelfData("Fruits"), ShelfData("Vegetable") };
        scene.shelves = new List<ShelveController> { VegShelf(PlaygroundController.ShelveTypes.Fruits, -5, good), VegShelf(PlaygroundController.ShelveTypes.Vegetable, 25, good) };
        // Each libra stands 8 to the right of its shelf's x, 3 against -5 and 33 against 25; the
        // sockets, at 6 and 36, keep an offset of 11.
        scene.libras = new List<LibraController> { VegLibra(1, 3, check), VegLibra(2, 33, check) };
        scene.taskTable = TaskRows(canvas.transform, 7, 4);

        Transform players = Make("Players", null, -4, -3).transform;
        scene.players = players;
        scene.dad = SpineSkeleton(Make("Dad", players, -1, 0));
        scene.hippo = SpineSkeleton(Make("Hippo", players, 0, 0));
        scene.trolleyPlace = Make("TrolleyPlace", players, 1.5f, 0).transform;
        scene.trolley = MeatTrolley(scene.trolleyPlace);
        // trolleyMain is the TrolleyController on the trolley's own object; GetComponent gives
        // null if MeatTrolley put none there.
        scene.trolleyMain = scene.trolley.GetComponent<TrolleyController>();

        scene.georg = SpineSkeleton(Make("George", null, -14, -3));
        scene.badJeorge = Make("BadGeorge").AddComponent<BadGeorgeInVegatablesDepartaments>();
        scene.badJeorge.george = scene.georg;
        // Sockets 1 and 2 go into indices 0 and 1, so sockets[0] is the first libra's socket.
        scene.badJeorge.sockets = new[] { VegSocket(1, 6, scene.badJeorge), VegSocket(2, 36, scene.badJeorge) };

        var tutorial = Make("Tutorial").AddComponent<VegetablesAndFruitsSceneTutorial>();
        tutorial.extarTutorials = new List<OBTAVEL_Tutorials.FingerTutorial>();
        tutorial.extarTutorialsGO_id = new List<int>();
        // These lookups depend on VegLibra having named the first libra's buttons with the suffix
        // 1, and they only find active objects.
        tutorial.buttonLibra = GameObject.Find("LibraButton1").transform;
        tutorial.librasButtons = GameObject.Find("PrintButton1").transform;
        tutorial.socketLibra = scene.badJeorge.sockets[0].transform;
    }

    static ShelveController VegShelf(PlaygroundController.ShelveTypes type, float x, GameObject goodPrefab)
    {
        GameObject go = Make(type.ToString(), null, x, 1.5f);
        var shelf = go.AddComponent<ShelveController>();
        shelf.spriteRederer = Art(go, "shelf", 6, 3, false);
        shelf.type = type;
        shelf.goodPrefab = goodPrefab;
        shelf.goodsOnShelve = new List<GoodController>();
        shelf.goodsSpritesList = new List<Sprite>();
        shelf.goodsHeapsSpritesList = new List<Sprite>();
        // Both sprite lists grow in the same order, so entry i in each belongs to the same good.
        foreach (string name in ShelfGoods(type.ToString()))
        {
            shelf.goodsSpritesList.Add(Product(name));
            shelf.goodsHeapsSpritesList.Add(Sprite.Placeholder(name, 1.6f, 1.2f));
        }
        shelf.placeholderGroup = Make("Placeholders", go.transform);
        // Six spots in two rows of three. x is -2, 0 or 2 from i % 3, and y is 0.7 for i from 0 to
        // 2 and -0.8 for i from 3 to 5; for example, i = 4 gives (0, -0.8).
        for (int i = 0; i < 6; i++)
        {
            Make("Place" + i, shelf.placeholderGroup.transform, -2 + 2 * (i % 3), i < 3 ? 0.7f : -0.8f);
        }
        return shelf;
    }

    static LibraController VegLibra(int n, float x, GameObject checkPrefab)
    {
        GameObject go = Make("Libra" + n, null, x, -1.5f);
        Art(go, "libra", 3, 1.5f, false);
        var libra = go.AddComponent<LibraController>();
        libra.place = Make("Place", go.transform, 0, 0.8f).transform;
        libra.limits = new[] { new Vector2(0, 0.2f), Vector2.zero };
        libra.colors = new Color32[] { new Color32(60, 60, 60, 255), new Color32(120, 255, 120, 255) };
        GameObject screen = Make("Screen", go.transform, 0.8f, -0.3f);
        libra.backgroundScreen = Art(screen, "screen", 1, 0.4f, false);
        libra.textOfScreen = Make("ScreenText", screen.transform).AddComponent<Text>();
        libra.spritesBtn = new[] { Sprite.Placeholder("libra_btn_off"), Sprite.Placeholder("libra_btn_on") };
        // Built by hand rather than with SlicingButton because the art name libra_btn_off differs
        // from the object name LibraButton plus n, which the tutorial finds.
        GameObject button = Make("LibraButton" + n, go.transform, -1, -0.4f);
        libra.spriteCommponenBtn = Art(button, "libra_btn_off", 0.4f, 0.4f, false);
        button.AddComponent<Button>().onClick.AddListener(libra.TapBtn_OnOff);

        GameObject printerGo = Make("Printer" + n, go.transform, 2.2f, 0.3f);
        Art(printerGo, "printer", 1, 1, false);
        var printer = printerGo.AddComponent<PrinterCheck>();
        printer.checkMask = Make("CheckMask", printerGo.transform);
        printer.check = Make("PrintedCheck", printer.checkMask.transform).AddComponent<RectTransform>();
        printer.prefabCheck = checkPrefab;
        // Here the spawn point is a child of the printer, so it moves with this libra.
        printer.sponePosition = Make("CheckSpawn", printerGo.transform, 0.5f, 1.2f).transform;
        // This scene's print button calls PrintCheckVegetablesAndFruitsSceneController, not the
        // PrintCheck that the slicing scene's button uses.
        Make("PrintButton" + n, printerGo.transform, 0, -0.4f).AddComponent<Button>().onClick.AddListener(printer.PrintCheckVegetablesAndFruitsSceneController);
        libra.printerCheck = printer;
        return libra;
    }

    static SkeletonAnimation VegSocket(int n, float x, BadGeorgeInVegatablesDepartaments george)
    {
        GameObject go = Make("Socket" + n, null, x, -4);
        // n is this call's own parameter, so each socket's lambda keeps its own number.
        go.AddComponent<Button>().onClick.AddListener(() => george.TapToSocket(n));
        return SpineSkeleton(go);
    }
}
