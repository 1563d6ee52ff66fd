// MainDepartmentScene as its scene file would hold it.
using System.Collections.Generic;
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Each name must parse as a PlaygroundController.ShelveTypes value and must have an embedded
    /// JSON resource.
    /// </summary>
    public static readonly string[] MainShelfTypes = { "Garden", "Bottles", "Toys", "Shoes", "Other" };

    /// <summary>The shelf data of one shelf type (src/Data/Shelves/TYPE.json), as the scene's TextAsset.</summary>
    public static TextAsset ShelfData(string type)
    {
        using Stream stream = typeof(PlaygroundController).Assembly.GetManifestResourceStream("Data.Shelves." + type + ".json");
        using StreamReader reader = new StreamReader(stream);
        // The resource is looked up as Data.Shelves.TYPE.json in PlaygroundController's assembly.
        // A missing resource yields a null stream, which makes the StreamReader constructor throw
        // ArgumentNullException. The asset is named after the type.
        return new TextAsset(reader.ReadToEnd()) { name = type };
    }

    /// <summary>The good names of one shelf type, read from its shelf data.</summary>
    public static List<string> ShelfGoods(string type)
    {
        List<string> names = new List<string>();
        // Reads the nameObjects array, keeping its order, and turns each element to its string.
        foreach (LitJson.JsonData name in LitJson.JsonMapper.ToObject(ShelfData(type).text)["nameObjects"])
        {
            names.Add(name.ToString());
        }
        return names;
    }

    static void MainDepartmentScene()
    {
        Camera();
        // A mask of 1 selects only layer 0.
        Make("InputManager").AddComponent<InputManager>().touchInputMask = 1;
        Make("BufferGameObjects").AddComponent<BufferGameObjects>();
        GameObject root = Make("Playground");
        PlaygroundController pg = root.AddComponent<PlaygroundController>();
        pg.TrolleyControl = PlaygroundController.fullTrolleyAction.PutBack;
        // The controller's lists all start empty.
        pg.task = new List<string>();
        pg.shelves = new List<ShelveController>();
        pg.allGoodsList = new List<GoodController>();
        pg.animatedObjects = new List<GoodController>();
        pg.taskGoodsList = new List<GoodController>();
        pg.moneyOnThePlate = new List<MoneyController>();
        pg.tutorial = Make("Tutorial").AddComponent<MainDepartmentTutorialController>();

        // Order matters here. ShopFloor makes ShoppingGame and checkoutTranasform, which
        // ShopFamily and BuildCheckout need. ShopFamily makes trolleyParent and playersAnimators,
        // which ShopTrolley needs.
        ShopPrefabs(pg);
        ShopFloor(pg);
        ShopFamily(pg);
        ShopTrolley(pg);
        ShopHud(pg);
        ShopTaskIntro(pg);
        ShopGeorgeChoice(pg);
        BuildCheckout(pg);
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        PauseDialog(canvas.transform);
    }

    static void ShopPrefabs(PlaygroundController pg)
    {
        GameObject prefabs = Make("Prefabs");
        // Shelf and department templates sit under this inactive holder.
        prefabs.SetActive(false);
        GameObject good = Make("Good", prefabs.transform);
        good.AddComponent<SpriteRenderer>();
        good.AddComponent<BoxCollider2D>();
        good.AddComponent<GoodController>();
        pg.goodPrefab = good;

        // Entry i of jsonDataShelves and entry i of shelvesPrefabs belong to the same shelf type.
        pg.jsonDataShelves = new TextAsset[MainShelfTypes.Length];
        pg.shelvesPrefabs = new List<GameObject>();
        for (int i = 0; i < MainShelfTypes.Length; i++)
        {
            string type = MainShelfTypes[i];
            pg.jsonDataShelves[i] = ShelfData(type);
            GameObject shelf = Make(type, prefabs.transform);
            ShelveController sc = shelf.AddComponent<ShelveController>();
            sc.spriteRederer = Art(shelf, "shelf_" + type, 6, 3, false);
            sc.type = (PlaygroundController.ShelveTypes)System.Enum.Parse(typeof(PlaygroundController.ShelveTypes), type);
            sc.goodsOnShelve = new List<GoodController>();
            sc.goodsSpritesList = new List<Sprite>();
            sc.goodsHeapsSpritesList = new List<Sprite>();
            // Each good name gets its shared Product sprite. Only Bottles shelves also get heap
            // pictures: new 0.9 x 0.9 placeholders per name, not cached. Other shelf types leave
            // the heap list empty.
            foreach (string name in ShelfGoods(type))
            {
                sc.goodsSpritesList.Add(Product(name));
                if (sc.type == PlaygroundController.ShelveTypes.Bottles)
                {
                    sc.goodsHeapsSpritesList.Add(Sprite.Placeholder(name, 0.9f, 0.9f));
                }
            }
            sc.placeholderGroup = Make("Places", shelf.transform);
            // The five places step 0.8 apart, from x -1.6 to 1.6, alternating between y 0.9 and
            // -0.5.
            for (int k = 0; k < 5; k++)
            {
                Make("Place" + k, sc.placeholderGroup.transform, -1.6f + 0.8f * k, k % 2 == 0 ? 0.9f : -0.5f);
            }
            pg.shelvesPrefabs.Add(shelf);
        }

        pg.meatDepartamenPrefab = Make("MeatDepartment", prefabs.transform);
        Art(pg.meatDepartamenPrefab, "meat_department", 14, 4, false);
        pg.fruitDepartamenPrefab = Make("FruitDepartment", prefabs.transform);
        Art(pg.fruitDepartamenPrefab, "fruit_department", 14, 4, false);
    }

    static void ShopFloor(PlaygroundController pg)
    {
        // Objects nest as ShoppingGame/Shop, with Shelves, GameBounds and Checkout under Shop.
        pg.ShoppingGame = Make("ShoppingGame");
        pg.shop = Make("Shop", pg.ShoppingGame.transform);
        pg.shelvesGroup = Make("Shelves", pg.shop.transform);
        pg.gameBounds = Make("GameBounds", pg.shop.transform).transform;
        pg.checkoutTranasform = Make("Checkout", pg.shop.transform, 0, -1).transform;
    }

    /// <summary>
    /// The body skeleton sits on the same object as the Animator, and the mouth is a child skeleton
    /// 0.8 above it.
    /// </summary>
    static CharactersAnimatorController Character(string name, Transform parent, float x, float y, CharactersAnimatorController.Character type)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<Animator>();
        SkeletonAnimation body = SpineSkeleton(go);
        SkeletonAnimation mouth = SpineSkeleton(Make("Mouth", go.transform, 0, 0.8f));
        CharactersAnimatorController c = go.AddComponent<CharactersAnimatorController>();
        c.characterType = type;
        c.spineSkeleton = body;
        c.mouth = mouth;
        return c;
    }

    static void ShopFamily(PlaygroundController pg)
    {
        // Family members are children of this group, so moving it moves Peppa, Dad, the trolley
        // place and George together.
        pg.playersGroup = Make("Family", pg.ShoppingGame.transform, -6, -2.2f);
        Transform family = pg.playersGroup.transform;
        pg.peppaController = Character("Peppa", family, -1.5f, 0, CharactersAnimatorController.Character.Peppa);
        pg.dadController = Character("Dad", family, 0, 0.3f, CharactersAnimatorController.Character.Dad);
        pg.trolleyParent = Make("TrolleyPlace", family, 1.8f, -0.3f).transform;
        pg.georgeController = Character("George", family, 1.8f, 0.6f, CharactersAnimatorController.Character.George);
        // A George component is added to George's own object.
        pg.georgeInTrolley = pg.georgeController.gameObject.AddComponent<George>();
        pg.peppaTranasform = pg.peppaController.transform;
        pg.dadTranasform = pg.dadController.transform;
        pg.georgeTranasform = pg.georgeController.transform;
        // The order is Dad, George, Peppa. ShopTrolley then adds the trolley's Animator as the
        // fourth entry.
        pg.playersAnimators = new List<Animator>
        {
            pg.dadController.GetComponent<Animator>(), pg.georgeController.GetComponent<Animator>(), pg.peppaController.GetComponent<Animator>(),
        };
    }

    static void ShopTrolley(PlaygroundController pg)
    {
        GameObject go = Make("Trolley", pg.trolleyParent);
        Art(go, "trolley", 2, 1.5f).sortingOrder = 5;
        pg.playersAnimators.Add(go.AddComponent<Animator>());
        TrolleyController trolley = go.AddComponent<TrolleyController>();
        trolley.goodsInTrolley = new List<GoodController>();
        trolley.trolleyUIPlaceholders = new List<GameObject>();
        trolley.placeholdersGroup = Make("Places", go.transform);
        for (int i = 0; i < 6; i++)
        {
            // Four places fit in a row, 0.4 apart. Places 0-3 sit at y 0.2 with x from -0.6 to
            // 0.6, and places 4 and 5 at y 0.5 with x -0.6 and -0.2. Each is tagged "placeholder".
            Make("Place" + i, trolley.placeholdersGroup.transform, -0.6f + 0.4f * (i % 4), 0.2f + 0.3f * (i / 4)).tag = "placeholder";
        }
        trolley.extraPlaceholder = Make("EXTRA", go.transform, 0, 1.2f).transform;

        trolley.trolleyUiBackground = Make("TrolleyView", go.transform, 4.2f, 3);
        Art(trolley.trolleyUiBackground, "trolley_view", 8, 4, false).sortingOrder = 10;
        GameObject zone = Make("CloseZone", trolley.trolleyUiBackground.transform);
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        zone.layer = 2;
        trolley.closeUIZone = zone.AddComponent<BoxCollider2D>();
        trolley.closeUIZone.size = new Vector2(8, 4);
        SpriteButton("CloseTrolleyView", trolley.trolleyUiBackground.transform, 3.5f, 1.5f, ButtonController.Button.CloseTrolleyUI, 1.2f, 21);
        trolley.trolleyUIPlaceholdersGroup = Make("ViewPlaces", go.transform, 4.2f, 3);
        for (int i = 0; i < 6; i++)
        {
            // The six view places step 1.3 apart, from x -3.25 to 3.25.
            Make("ViewPlace" + i, trolley.trolleyUIPlaceholdersGroup.transform, -3.25f + 1.3f * i, -0.3f);
        }

        // The meat-department trolley shares the main trolley's place group and extra place. Its
        // placeForProducts is that same group's transform.
        TrolleyControllerInMeatDepartment kept = go.AddComponent<TrolleyControllerInMeatDepartment>();
        kept.placeholdersGroup = trolley.placeholdersGroup;
        kept.extraPlaceholder = trolley.extraPlaceholder;
        kept.placeForProducts = trolley.placeholdersGroup.transform;
        kept.otherProducts = new List<GameObject>();
        kept.products = new List<Product>();
        kept.packages = new List<GameObject>();
        pg.trolley = trolley;
        pg.trolleyUIBackground = trolley.trolleyUiBackground;
    }

    static void ShopHud(PlaygroundController pg)
    {
        pg.playerGUI = Make("PlayerGUI");
        pg.speedDownButton = SpriteButton("SpeedDown", pg.playerGUI.transform, 5.5f, -4, ButtonController.Button.SpeedDown, 1.2f, 21).gameObject;
        pg.speedUpButton = SpriteButton("SpeedUp", pg.playerGUI.transform, 7.5f, -4, ButtonController.Button.SpeedUp, 1.2f, 21).gameObject;
        Transform slide = Make("GoToCheckOutPlace", pg.playerGUI.transform, 10.5f, -1.5f).transform;
        // The place is scaled to 0.01, so the checkout button under it starts tiny.
        slide.localScale = new Vector3(0.01f, 0.01f, 1);
        GameObject checkout = SpriteButton("GoToCheckOut", slide, 0, 0, ButtonController.Button.GoToCheckOut, 150, 21).gameObject;
        pg.GoToCheckOutbutton = checkout.AddComponent<RectTransform>();

        pg.scaleUIGameObject = Make("ShopScale", pg.playerGUI.transform, 4, 4.3f);
        // The scale display is drawn at 0.3 size.
        pg.scaleUIGameObject.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        Art(pg.scaleUIGameObject, "scale", 12.5f, 0.5f, false);
        pg.GameScaleAnimator = pg.scaleUIGameObject.AddComponent<Animator>();
        pg.scalePeppa = Make("ScalePeppa", pg.scaleUIGameObject.transform);
        Art(pg.scalePeppa, "scale_peppa", 1, 1, false);

        pg.taskGUI = Make("TaskGUI", null, -6, 4);
        Art(pg.taskGUI, "task_gui", 6.5f, 1.6f, false);
        pg.taskPlaceholderGroup = Make("TaskPlaces", pg.taskGUI.transform);
        pg.taskDashesList = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            // Task places step 1.3 apart, from x -2.6 to 2.6. Each tick sits 0.3 to the right of
            // its place and 0.4 below it.
            Make("TaskPlace" + i, pg.taskPlaceholderGroup.transform, -2.6f + 1.3f * i, 0);
            GameObject dash = Make("TaskTick" + i, pg.taskGUI.transform, -2.3f + 1.3f * i, -0.4f);
            Art(dash, "tick", 0.4f, 0.4f, false);
            pg.taskDashesList.Add(dash);
        }

        pg.fullGui = Make("TrolleyFull", null, 0, 0);
        Art(pg.fullGui, "trolley_full", 3, 2, false).sortingOrder = 30;
        pg.finalGui = Make("FinalGUI");
        pg.finalMenuBtn = Make("FinalMenuButton", pg.finalGui.transform);
        // The final GUI, with its menu button, starts hidden.
        pg.finalGui.SetActive(false);
    }

    static void ShopTaskIntro(PlaygroundController pg)
    {
        Transform momPlace = Make("MomPlace", null, -5, -1).transform;
        pg.taskMomGameobject = Make("MomTask", momPlace);
        pg.momController = Character("Mom", pg.taskMomGameobject.transform, 0, 0, CharactersAnimatorController.Character.Mom);
        pg.MomTransform = pg.momController.transform;

        Transform paperPlace = Make("PaperPlace", null, 2, 0.5f).transform;
        pg.taskPaperListGameobject = Make("MomList", paperPlace);
        Art(pg.taskPaperListGameobject, "mom_list", 5, 5, false).sortingOrder = 25;
        // Group stacks count children 0.9 apart downward from y 1.8, in one column at x. It adds
        // them to list only when a list is given, which here is only for Writings.
        GameObject Group(string name, int count, float x, List<GameObject> list = null)
        {
            GameObject group = Make(name, pg.taskPaperListGameobject.transform);
            for (int i = 0; i < count; i++)
            {
                GameObject item = Make(name + i, group.transform, x, 1.8f - 0.9f * i);
                list?.Add(item);
            }
            return group;
        }
        pg.taskPapreListWritings = new List<GameObject>();
        pg.taskPapreListPlaceholderGroup = Group("ListPlaces", 5, -1.5f);
        Group("Writings", 5, 0.5f, pg.taskPapreListWritings);
        pg.taskPapreListDashesGroup = Group("ListTicks", 5, 2);
        // The crosses group has six children, one more than the others.
        pg.taskPapreListCrossesGroup = Group("ListCrosses", 6, 2);
        pg.taskPapreListQuestionMarkGroup = Group("ListQuestions", 5, 2);
        // The list fields for places, ticks, crosses and question marks start empty.
        pg.taskPapreListPlaceholders = new List<GameObject>();
        pg.taskPapreListDashes = new List<GameObject>();
        pg.taskPapreListCrosses = new List<GameObject>();
        pg.taskPapreListQuestionMarks = new List<GameObject>();
    }

    static void ShopGeorgeChoice(PlaygroundController pg)
    {
        GameObject canvas = Make("ChoiceCanvas");
        canvas.AddComponent<Canvas>();
        GameObject panel = Make("SwitchPersonge", canvas.transform);
        pg.switchPanelGeorge = panel.AddComponent<RectTransform>();
        // The choice panel starts at zero scale.
        pg.switchPanelGeorge.localScale = Vector3.zero;
        SwitchPersonge switcher = panel.AddComponent<SwitchPersonge>();
        switcher.speach = panel.AddComponent<AudioSource>();
        switcher.blocker = Make("Blocker", panel.transform);
        switcher.blocker.SetActive(false);
        // Each choice is a UI Image with a skeleton, and its click goes to GeorgeButton.BtnClick.
        // GoodGeorge uses animation 1 at x -300; BadGeorge uses animation 2 at x 300 and is
        // flagged bad.
        GeorgeButton Choice(string name, int animation, bool bad, float x)
        {
            GameObject go = Make(name, panel.transform, x, 0);
            go.AddComponent<RectTransform>();
            go.AddComponent<Image>();
            GeorgeButton button = go.AddComponent<GeorgeButton>();
            button.controller = switcher;
            button.numAnimation = animation;
            button.badGeorge = bad;
            button.george = SpineSkeleton(go);
            go.AddComponent<Button>().onClick.AddListener(button.BtnClick);
            return button;
        }
        switcher.personageButtons = new[] { Choice("GoodGeorge", 1, false, -300), Choice("BadGeorge", 2, true, 300) };
        Button Confirm(string name, UnityEngine.Events.UnityAction action)
        {
            Button button = UIButton(name, panel.transform, action);
            // Both confirm buttons are placed at local (0, -300).
            button.transform.localPosition = new Vector3(0, -300, 0);
            return button;
        }
        switcher.buyBtn = Confirm("BuyButton", switcher.Buy).gameObject;
        // ConfirmButtons sits on its own child object, and the NoButton calls its ClickNo.
        ConfirmButtons confirm = Make("ConfirmButtons", panel.transform).AddComponent<ConfirmButtons>();
        switcher.backBtn = Confirm("NoButton", confirm.ClickNo).gameObject;
    }
}

public static partial class SceneBuilders
{
    /// <summary>The checkout's objects, built into the same scene (MainDepartmentScene.Checkout.cs).</summary>
    static partial void BuildCheckout(PlaygroundController playground);
}
