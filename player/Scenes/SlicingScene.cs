// SlicingScene as its scene file would hold it.
using System.Collections.Generic;
using OBTAVEL_Tutorials;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Builds the slicing scene and wires its objects together, so the order of steps matters.
    /// Slicer and SlicingLibra run before the socket buttons, the tutorial and the controller,
    /// because those read fields the two builders fill. The PrintButton object they create is later
    /// looked up by name.
    /// </summary>
    static void SlicingScene()
    {
        Camera();
        Transform prefabs = Make("Prefabs").transform;
        GameObject players = Make("Players", null, -6, -2.5f);
        Transform trolleyPlace = Make("TrolleyPlace", players.transform).transform;
        TrolleyControllerInMeatDepartment trolley = MeatTrolley(trolleyPlace);
        TaskTable table = MeatTaskTable(-7.5f, 4);

        SlicerController slicer = Slicer();
        LibraController libra = SlicingLibra();

        GameObject bad = Make("BadJeorge");
        BadJeorgeController badJeorge = bad.AddComponent<BadJeorgeController>();
        badJeorge.george = SpineSkeleton(Make("George", bad.transform, -12, -3.5f));
        badJeorge.socket = SpineSkeleton(Make("Sockets", bad.transform));
        badJeorge.slicer = slicer;
        badJeorge.libra = libra;
        // The slicer socket's button passes 1 and the libra socket's button passes 2, and
        // socketPoints lists the two sockets in that same order, slicer first.
        Transform socketSlicer = SlicingButton("SocketSlicer", null, -4, -4.3f, () => badJeorge.TapToSocket(1)).transform;
        Transform socketLibra = SlicingButton("SocketLibra", null, 7, -4.3f, () => badJeorge.TapToSocket(2)).transform;
        badJeorge.socketPoints = new[] { socketSlicer, socketLibra };

        SlicePlaygroundTutorial tutorial = Make("Tutorial").AddComponent<SlicePlaygroundTutorial>();
        tutorial.extarTutorials = new List<FingerTutorial>();
        tutorial.extarTutorialsGO_id = new List<int>();
        tutorial.trolley = trolley.transform;
        tutorial.buttonSlicer = slicer.spriteCommponenBtn.transform;
        tutorial.buttonLibra = libra.spriteCommponenBtn.transform;
        tutorial.place = slicer.place;
        // GameObject.Find returns only an active object with this name, here the button
        // SlicingLibra made; run before SlicingLibra, it would return null and reading transform
        // would throw.
        tutorial.librasButtons = GameObject.Find("PrintButton").transform;
        tutorial.socketSlicer = socketSlicer;
        tutorial.socketLibra = socketLibra;

        SceneSlicingController controller = Make("SceneSlicingController").AddComponent<SceneSlicingController>();
        MeatAndCheeseLocation(controller, table, trolley, trolleyPlace);
        // georg and badJeorge.george hold one and the same skeleton, so an animation set through
        // either shows on the same character.
        controller.georg = badJeorge.george;
        controller.dad = SpineSkeleton(Make("Dad", players.transform, -1.5f));
        controller.hippo = SpineSkeleton(Make("Hippo", players.transform, -2.2f));
        controller.badJeorge = badJeorge;
        controller.gameState = SceneSlicingController.GameStates.Idle;
        controller.slicer = slicer;
        controller.libra = libra;
        controller.tutorial = tutorial;
        controller.bucket = Make("Bucket", null, 1.5f, -4).transform;
        controller.spritePack = Sprite.Placeholder("packClosed", 1.2f, 1);
        controller.prefabProduct = MeatProductPrefab(prefabs);
        GameObject piece = MeatPrefab(prefabs, "Piece", "piece", 20);
        // The Piece is given the SpriteRenderer already on the prefab object; GetComponent gives
        // null if MeatPrefab put none there.
        piece.AddComponent<Piece>()._spriteRenderer = piece.GetComponent<SpriteRenderer>();
        controller.prefabPiece = piece;
        GameObject package = MeatPrefab(prefabs, "Package", "packOpen", 22);
        package.AddComponent<GoodController>();
        Make("LabelSpot", package.transform, 0, -0.3f);
        controller.packagePrefab = package;
        GameObject check = MeatPrefab(prefabs, "Check", "check", 30);
        // Of the three meat prefabs made here, only the check gets a box collider, sized 0.8 by
        // 0.8.
        check.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        check.AddComponent<Check>();
        // SlicingLibra leaves the printer's check prefab unset, so it is filled here once the
        // prefab exists.
        libra.printerCheck.prefabCheck = check;
    }

    /// <summary>
    /// The art takes the same name as the object, and the Button calls click; Slicer and
    /// SlicingLibra read the returned object's SpriteRenderer as their power button's sprite
    /// component.
    /// </summary>
    static GameObject SlicingButton(string name, Transform parent, float x, float y, UnityAction click)
    {
        GameObject go = Make(name, parent, x, y);
        Art(go, name, 0.8f, 0.8f, false);
        go.AddComponent<Button>().onClick.AddListener(click);
        return go;
    }

    static SlicerController Slicer()
    {
        GameObject go = Make("Slicer", null, -2, 0);
        Art(go, "slicer", 4, 3, false);
        SlicerController slicer = go.AddComponent<SlicerController>();
        GameObject carriage = Make("Carriage", go.transform, 0.09f, 0);
        // Assigning a tag that is not defined in the project's tag list throws at run time, so
        // Place_Slicer must exist there.
        carriage.tag = "Place_Slicer";
        Art(carriage, "carriage", 1.2f, 1.2f).sortingOrder = 5;
        slicer.place = carriage.transform;
        // PlacePoint is a child of the carriage, so it follows the carriage whenever the carriage
        // moves.
        slicer.placePoint = Make("PlacePoint", carriage.transform, 0, 0.4f).transform;
        GameObject saw = Make("Saw", go.transform, 1.8f, 0.8f);
        Art(saw, "saw", 1.5f, 1.5f, false);
        slicer.saw = saw.transform;
        // The slicer lists its button sprites On then Off, the reverse of the libra's Off, On
        // pair, so index 0 differs between the two machines.
        slicer.spritesBtn = new[] { Sprite.Placeholder("slicerBtnOn"), Sprite.Placeholder("slicerBtnOff") };
        // The listener is the slicer's own method, so this button can only be made after
        // AddComponent has created the slicer.
        slicer.spriteCommponenBtn = SlicingButton("SlicerPower", go.transform, -1, -2, slicer.TapBtn_OnOff).GetComponent<SpriteRenderer>();
        slicer.arrowe = SlicingButton("SlicerArrow", go.transform, 1, -2, slicer.TapToArrowe).transform;
        // The arrow starts turned 40 degrees about the z axis.
        slicer.arrowe.localEulerAngles = new Vector3(0, 0, 40);
        return slicer;
    }

    static LibraController SlicingLibra()
    {
        GameObject go = Make("Libra", null, 4, -1);
        Art(go, "libra", 3, 2, false);
        LibraController libra = go.AddComponent<LibraController>();
        libra.place = Make("Platform", go.transform, 0, 0.5f).transform;
        libra.limits = new[] { new Vector2(0, 0.3f), new Vector2(0, 0.1f) };
        libra.colors = new Color32[] { new Color32(60, 60, 60, 255), new Color32(120, 220, 120, 255) };
        GameObject screen = Make("LibraScreen", go.transform, 0, -1);
        libra.backgroundScreen = Art(screen, "libraScreen", 1.2f, 0.5f, false);
        libra.textOfScreen = Make("LibraText", screen.transform).AddComponent<Text>();
        libra.spritesBtn = new[] { Sprite.Placeholder("libraBtnOff"), Sprite.Placeholder("libraBtnOn") };
        libra.spriteCommponenBtn = SlicingButton("LibraPower", go.transform, -1, -1.5f, libra.TapBtn_OnOff).GetComponent<SpriteRenderer>();

        GameObject printerGo = Make("Printer", go.transform, 2, 0);
        PrinterCheck printer = printerGo.AddComponent<PrinterCheck>();
        printer.checkMask = Make("CheckMask", printerGo.transform);
        GameObject paper = Make("CheckPaper", printer.checkMask.transform);
        // Adding a RectTransform replaces the paper object's plain Transform, and the printer
        // keeps it as its check.
        printer.check = paper.AddComponent<RectTransform>();
        // CheckSpawn has no parent, so unlike the rest of the printer it stays in place if the
        // libra moves.
        printer.sponePosition = Make("CheckSpawn", null, 6.5f, -3.5f).transform;
        libra.printerCheck = printer;
        // The returned button is not kept; SlicingScene finds it later by this name, so renaming
        // it here breaks that lookup.
        SlicingButton("PrintButton", go.transform, 1, -1.5f, printer.PrintCheck);
        return libra;
    }
}
