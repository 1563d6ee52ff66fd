// HomeScene as its scene file would hold it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using E = EnumsOfGame;

public static partial class SceneBuilders
{
    /// <summary>The names of the main shop's goods, the fruits and the vegetables (Product(name) gives the picture).</summary>
    public static readonly string[] MainGoods = { "milk", "bread", "juice", "eggs", "cereal", "butter", "yogurt", "water" };
    /// <summary>
    /// Six fruits and six vegetables. ProductSprites returns them in this order for their product
    /// types.
    /// </summary>
    public static readonly string[] Fruits = { "apple", "banana", "orange", "pear", "lemon", "peach" };
    public static readonly string[] Vegetables = { "tomato", "cucumber", "carrot", "potato", "onion", "pepper" };

    /// <summary>
    /// Static, so a name maps to the same Sprite object in every scene built during the process.
    /// </summary>
    static readonly Dictionary<string, Sprite> goodSprites = new Dictionary<string, Sprite>();

    /// <summary>A good's picture: one asset per name, the same Sprite in every scene (0.8 x 0.8 units).</summary>
    public static Sprite Product(string name)
    {
        // The first request for a name creates a 0.8 x 0.8 placeholder and stores it. Later
        // requests return that stored Sprite, so pictures can be compared by reference across
        // scenes.
        if (!goodSprites.TryGetValue(name, out Sprite sprite))
        {
            goodSprites[name] = sprite = Sprite.Placeholder(name, 0.8f, 0.8f);
        }
        return sprite;
    }

    /// <summary>The pictures of one product type, as ProductsController lists them (meat and cheese: MeatAndCheeseSprite).</summary>
    public static List<Sprite> ProductSprites(E.TypeProduct type)
    {
        var sprites = new List<Sprite>();
        // Meat and cheese pictures come from MeatAndCheeseSprite, indexed 0 up to MeatCount or
        // CheeseCount minus one.
        if (type == E.TypeProduct.Meat || type == E.TypeProduct.Cheese)
        {
            for (int i = 0; i < (type == E.TypeProduct.Meat ? MeatCount : CheeseCount); i++)
            {
                sprites.Add(MeatAndCheeseSprite(type, i));
            }
            return sprites;
        }
        // Fruits maps to Fruits and Vegetables to Vegetables. Every other type, Other included,
        // gets the eight MainGoods.
        foreach (string name in type == E.TypeProduct.Fruits ? Fruits : type == E.TypeProduct.Vegetables ? Vegetables : MainGoods)
        {
            sprites.Add(Product(name));
        }
        return sprites;
    }

    /// <summary>ProductsController's departments, each with its product types in the order CreateGameTask reads them.</summary>
    static readonly (E.Department department, E.TypeProduct[] types)[] Departments =
    {
        (E.Department.Main, new[] { E.TypeProduct.Other }),
        (E.Department.CheeseAndMeat, new[] { E.TypeProduct.Meat, E.TypeProduct.Cheese }),
        (E.Department.FruitAndVegetable, new[] { E.TypeProduct.Fruits, E.TypeProduct.Vegetables }),
    };

    /// <summary>The catalogue's pages, one product type each.</summary>
    static readonly E.TypeProduct[] CataloguePages =
        { E.TypeProduct.Other, E.TypeProduct.Meat, E.TypeProduct.Cheese, E.TypeProduct.Fruits, E.TypeProduct.Vegetables };

    /// <summary>ProductsController's inspector list: each department's product types with their pictures.</summary>
    public static List<ProductsController.ProductsType> ProductsByDepartment()
    {
        // Departments are added in array order. Main gets Other; CheeseAndMeat gets Meat then
        // Cheese; FruitAndVegetable gets Fruits then Vegetables. Each call builds new lists, but
        // the Sprites from Product are shared.
        var products = new List<ProductsController.ProductsType>();
        foreach (var department in Departments)
        {
            var types = new ProductsController.ProductsType { department = department.department, productsSprite = new List<ProductsController.ProductsSprite>() };
            foreach (E.TypeProduct type in department.types)
            {
                types.productsSprite.Add(new ProductsController.ProductsSprite { type = type, sprites = ProductSprites(type) });
            }
            products.Add(types);
        }
        return products;
    }

    /// <summary>
    /// From a started game: loads HomeScene now and runs its first frame, where GameTaskController (kept under
    /// BufferGameObjects) makes the game's tasks, then loads the given scene now (its Start runs on the next frame).
    /// </summary>
    public static GameTaskController LoadWithHomeTasks(string scene)
    {
        // The frame between the two loads is what lets GameTaskController run its first frame and
        // make the tasks. Without it, HomeScene would be replaced before that happens. The value
        // returned is whatever GameTaskController.Instance holds after the second load.
        Host.LoadFirstScene("HomeScene");
        Game.Frame();
        Host.LoadFirstScene(scene);
        return GameTaskController.Instance;
    }

    static void HomeScene()
    {
        Camera();
        // GameTaskController is made a child of BufferGameObjects.
        GameObject buffer = Make("BufferGameObjects");
        buffer.AddComponent<BufferGameObjects>();
        Make("GameTaskController", buffer.transform).AddComponent<GameTaskController>();
        ProductsController products = Make("ProductsController").AddComponent<ProductsController>();
        products.products = ProductsByDepartment();
        // A mask of 1 selects only layer 0.
        Make("InputManager").AddComponent<InputManager>().touchInputMask = 1;

        HomePlaygroundController home = Make("HomePlaygroundController").AddComponent<HomePlaygroundController>();
        home.mam = SpineSkeleton(Make("Mam", null, -11, -1));
        home.dad = SpineSkeleton(Make("Dad", null, 4, -1));
        home.georg = SpineSkeleton(Make("George", null, 2, -2));
        home.hippo = SpineSkeleton(Make("Hippo", null, 0, -2));
        // The list's arm is a child of Mam, and Dolly sits under HippoArm. Each moves with its
        // character.
        home.mamsArm = Make("MamsArm", home.mam.transform, 0.5f, 0.5f).transform;
        home.hippoArm = Make("HippoArm", home.hippo.transform, 0.4f, 0.3f).transform;
        home.dolly = Make("Dolly", home.hippoArm).transform;
        Art(home.dolly.gameObject, "dolly", 0.5f, 0.8f, false);
        home.chair = Make("Chair", null, -2, -3).transform;
        Art(home.chair.gameObject, "chair", 1, 1, false);
        home.exitPoint = Make("ExitPoint", null, 12, -2).transform;
        home.focusPoint = Make("FocusPoint").transform;
        home.pointForMam = Make("PointForMam", null, -4, -1).transform;

        home.pointForParrot = Make("PointForParrot", null, -5, 2).transform;
        GameObject parrot = Make("Parrot", null, -8, 4);
        Art(parrot, "parrot", 1, 1);
        parrot.AddComponent<Animator>();
        home.parrot = parrot.AddComponent<Animal>();
        // The parrot's points are PointForParrot first, then ParrotPerch.
        home.parrot.points = new List<Transform> { home.pointForParrot, Make("ParrotPerch", null, 6, 3).transform };

        // Order matters in these calls. MamList reads home.mamsArm and home.mam, set above.
        // Journal writes home.tutorial.bookPoint, so the tutorial must be assigned before Journal
        // runs.
        home.list = MamList(home);
        home.tutorial = Make("HomeTutorial").AddComponent<HomeTutorial>();
        Journal(home);

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        // Skip and the two choices on TableGeorgeChoice call HomePlaygroundController's methods
        // directly.
        home.btnSkip = UIButton("BtnSkip", canvas.transform, home.Skip).gameObject;
        home.tableGeorgeChoice = Make("TableGeorgeChoice", canvas.transform).transform;
        UIButton("GeorgeStaysAtHome", home.tableGeorgeChoice, home.GeorgetStaysAtHome);
        UIButton("GeorgeGoesShopping", home.tableGeorgeChoice, home.GeorgeGoToTheSupermarket);
        GamePausePanel(canvas.transform);
    }

    /// <summary>Mom's list on her arm: six slots of picture, count and tick, and the button that closes it.</summary>
    static MamList MamList(HomePlaygroundController home)
    {
        GameObject go = Make("MamList", home.mamsArm);
        Art(go, "list", 3, 4, false);
        MamList list = go.AddComponent<MamList>();
        list.armParent = home.mamsArm;
        list.mamParent = home.mam.transform;
        list.SetObjectsInList = Make("Slots", go.transform).transform;
        // The six slots stack downward 0.6 apart: y = 1.5 - 0.6 * i gives 1.5 for Slot0 and -1.5
        // for Slot5.
        for (int i = 0; i < 6; i++)
        {
            Transform slot = Make("Slot" + i, list.SetObjectsInList, 0, 1.5f - 0.6f * i).transform;
            Make("Picture", slot).AddComponent<Image>();
            Make("Count", slot, 0.6f).AddComponent<Text>();
            Make("Tick", slot, 0.6f).AddComponent<Image>();
        }
        list.button = UIButton("BtnListDone", go.transform, list.Close).gameObject;
        return list;
    }

    /// <summary>
    /// The catalogue: a canvas (the mother's arm carries it) whose first child holds the Book with its drag area
    /// (its EventTrigger hands the drag to Fllip), one page of six goods per product type (the Book shows the open
    /// ones), the counter and the close button (ContentsController).
    /// </summary>
    static void Journal(HomePlaygroundController home)
    {
        GameObject journal = Make("Journal");
        // The RectTransform is added before the Canvas.
        journal.AddComponent<RectTransform>();
        home.journal = journal.AddComponent<Canvas>();
        GameObject content = Make("Content", journal.transform);
        content.AddComponent<RectTransform>();
        Book book = content.AddComponent<Book>();
        // Six page sprites: one more than the five catalogue pages.
        book.bookPages = new Sprite[CataloguePages.Length + 1];
        GameObject dragArea = Make("BookDragArea", content.transform);
        // Game.Drag looks for an EventTrigger whose rect contains the drag's start and that a
        // pointer can reach. This 700 x 500 area is that target.
        dragArea.AddComponent<RectTransform>().sizeDelta = new Vector2(700, 500);
        Fllip flip = dragArea.AddComponent<Fllip>();
        flip.bookController = book;
        EventTrigger trigger = dragArea.AddComponent<EventTrigger>();
        // The listeners are attached by index, so BeginDrag must stay at index 0 and EndDrag at
        // index 1.
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag });
        trigger.triggers[0].callback.AddListener(flip.BeginDrag);
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.EndDrag });
        // The lambda drops the event data and calls EndDrug with no arguments.
        trigger.triggers[1].callback.AddListener(e => flip.EndDrug());
        GameObject center = Make("BookCenter", content.transform);
        flip.bookCenter = center.AddComponent<RectTransform>();
        // BookPoint sits 150 units right of the content's centre.
        home.tutorial.bookPoint = Make("BookPoint", content.transform, 150, 0).transform;

        ContentsController contents = content.AddComponent<ContentsController>();
        home.contentsInBookController = contents;
        contents.bookController = book;
        contents.panel = Make("Panel", content.transform);
        contents.countTxt = Make("Count", content.transform, 0, -220).AddComponent<Text>();
        contents.btnCloseBook = home.btnCloseBook = UIButton("BtnCloseBook", content.transform, home.CloseBook).gameObject;
        contents.pageObjects = new List<ContentsController.StructPage>();
        // There is one page object per catalogue page (five). Page j holds the goods of
        // CataloguePages[j].
        book.pageContents = new GameObject[CataloguePages.Length];
        for (int j = 0; j < CataloguePages.Length; j++)
        {
            var page = new ContentsController.StructPage { type = CataloguePages[j], pageObjects = new List<PageObject>() };
            book.pageContents[j] = Make("Page" + j, content.transform);
            for (int i = 0; i < 6; i++)
            {
                // Even pages go right (x 150) and odd pages go left (x -150). Columns add -80, 0
                // or 80, and goods 0-2 sit at y 60 while goods 3-5 sit at y -60. For example,
                // Good1_4 lands at (-150, -60).
                GameObject go = Make("Good" + j + "_" + i, book.pageContents[j].transform, (j % 2 == 0 ? 150 : -150) + (i % 3 - 1) * 80, 60 - i / 3 * 120);
                PageObject good = go.AddComponent<PageObject>();
                good.image = Make("Picture", go.transform).AddComponent<Image>();
                good.mark = Make("Mark", go.transform);
                good.discount = Make("Discount", go.transform);
                Make("place Text", go.transform).AddComponent<Image>();
                // Clicking a good calls its PutMark.
                go.AddComponent<Button>().onClick.AddListener(good.PutMark);
                page.pageObjects.Add(good);
            }
            contents.pageObjects.Add(page);
        }
    }
}
