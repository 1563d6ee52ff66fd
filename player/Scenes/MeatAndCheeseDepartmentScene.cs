// MeatAndCheeseDepartmentScene as its scene file would hold it, and the parts it shares with SlicingScene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TypeProduct = EnumsOfGame.TypeProduct;

public static partial class SceneBuilders
{
    public const int MeatCount = 10, CheeseCount = 9;
    static readonly Dictionary<string, Sprite> productSprites = new Dictionary<string, Sprite>();

    /// <summary>The meat and cheese product art (shelf picture, slice 0 for the trolley, slices 1-3 by size):
    /// one asset per name, shared by every scene that shows it (ProductsController too).</summary>
    public static Sprite MeatAndCheeseSprite(TypeProduct type, int index, int slice = -1)
    {
        string name = type.ToString().ToLower() + index + (slice < 0 ? "" : "_slice" + slice);
        if (!productSprites.TryGetValue(name, out Sprite sprite))
        {
            productSprites[name] = sprite = Sprite.Placeholder(name, slice < 0 ? 1 : 0.8f, slice < 0 ? 1 : 0.3f);
        }
        return sprite;
    }

    static List<MeatAndCheeseLoacationController.AllProductsSprite> AllProducts(TypeProduct type, int count)
    {
        var list = new List<MeatAndCheeseLoacationController.AllProductsSprite>();
        for (int i = 0; i < count; i++)
        {
            var slices = new List<Sprite>();
            for (int s = 0; s < 4; s++)
            {
                slices.Add(MeatAndCheeseSprite(type, i, s));
            }
            list.Add(new MeatAndCheeseLoacationController.AllProductsSprite { shelf = MeatAndCheeseSprite(type, i), table = MeatAndCheeseSprite(type, i), slices = slices });
        }
        return list;
    }

    static void MeatAndCheeseLocation(MeatAndCheeseLoacationController c, TaskTable table, TrolleyControllerInMeatDepartment trolley, Transform trolleyPlace)
    {
        c.taskTable = table;
        c.allProductsMeat = AllProducts(TypeProduct.Meat, MeatCount);
        c.allProductsCheese = AllProducts(TypeProduct.Cheese, CheeseCount);
        c.trolley = trolley;
        c.trolleyMain = trolley.GetComponent<TrolleyController>();
        c.trolleyPlace = trolleyPlace;
    }

    /// <summary>The department trolley: a shop TrolleyController and the department one, with its product spots.</summary>
    public static TrolleyControllerInMeatDepartment MeatTrolley(Transform parent)
    {
        GameObject go = Make("Trolley", parent);
        Art(go, "trolley", 3, 2).sortingOrder = 5;
        TrolleyController main = go.AddComponent<TrolleyController>();
        main.goodsInTrolley = new List<GoodController>();
        TrolleyControllerInMeatDepartment trolley = go.AddComponent<TrolleyControllerInMeatDepartment>();
        trolley.products = new List<Product>();
        trolley.packages = new List<GameObject>();
        trolley.otherProducts = new List<GameObject>();
        GameObject group = Make("Placeholders", go.transform, 0, 0.6f);
        for (int i = 0; i < 3; i++)
        {
            Make("Place" + i, group.transform, -0.8f + 0.8f * i, 0);
        }
        trolley.placeholdersGroup = main.placeholdersGroup = group;
        trolley.placeForProducts = group.transform;
        trolley.extraPlaceholder = main.extraPlaceholder = Make("EXTRA", go.transform, 0, 1.2f).transform;
        return trolley;
    }

    /// <summary>The task list on its own canvas.</summary>
    static TaskTable MeatTaskTable(float x, float y)
    {
        GameObject canvas = Make("TaskCanvas");
        canvas.AddComponent<Canvas>();
        return TaskRows(canvas.transform, x, y);
    }

    /// <summary>The TaskTable of a department's two tasks, each row holding the task's picture, count and tick.</summary>
    static TaskTable TaskRows(Transform parent, float x, float y)
    {
        GameObject go = Make("TaskTable", parent, x, y);
        TaskTable table = go.AddComponent<TaskTable>();
        table.taskObjects = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            GameObject row = Make("Task" + i, go.transform, 0, -1.2f * i);
            Make("Icon", row.transform).AddComponent<Image>();
            Make("Count", row.transform, 0.8f).AddComponent<Text>();
            GameObject tick = Make("Tick", row.transform, -0.5f);
            tick.AddComponent<Image>().sprite = Sprite.Placeholder("tick");
            tick.SetActive(false);
            table.taskObjects.Add(row);
        }
        return table;
    }

    /// <summary>Prefabs live under an inactive holder: they never run, their copies do.</summary>
    static GameObject MeatPrefab(Transform holder, string name, string sprite, int order)
    {
        holder.gameObject.SetActive(false);
        GameObject go = Make(name, holder);
        Art(go, sprite, 1, 1, false).sortingOrder = order;
        return go;
    }

    static GameObject MeatProductPrefab(Transform holder)
    {
        GameObject go = MeatPrefab(holder, "Product", "product", 10);
        go.AddComponent<Product>().sprite = go.GetComponent<SpriteRenderer>();
        return go;
    }

    static void MeatAndCheeseDepartmentScene()
    {
        Camera();
        GameObject players = Make("Players", null, 0, -2.5f);
        Transform trolleyPlace = Make("TrolleyPlace", players.transform, 5, -0.5f).transform;
        TrolleyControllerInMeatDepartment trolley = MeatTrolley(trolleyPlace);
        TaskTable table = MeatTaskTable(-7.5f, 4);

        MeatAndCheeseDepartmentController controller = Make("MeatAndCheeseDepartmentController").AddComponent<MeatAndCheeseDepartmentController>();
        MeatAndCheeseLocation(controller, table, trolley, trolleyPlace);
        controller.players = players.transform;
        controller.dad = SpineSkeleton(Make("Dad", players.transform, 2));
        controller.hippo = SpineSkeleton(Make("Hippo", players.transform, 0.5f));
        controller.georg = SpineSkeleton(Make("George", players.transform, 3));
        controller.prefabProduct = MeatProductPrefab(Make("Prefabs").transform);
        controller.shelfes = new List<ShelfesController>
        {
            MeatShelf("MeatShelf", TypeProduct.Meat, 2.5f),
            MeatShelf("CheeseShelf", TypeProduct.Cheese, 0.5f),
        };
    }

    static ShelfesController MeatShelf(string name, TypeProduct type, float y)
    {
        GameObject go = Make(name, null, -1, y);
        ShelfesController shelf = go.AddComponent<ShelfesController>();
        shelf.type = type;
        shelf.pointsInShelf = new List<ShelfObject>();
        for (int i = 0; i < 6; i++)
        {
            GameObject point = Make(name + "Point" + i, go.transform, -3.5f + 1.4f * i, 0);
            Art(point, "shelfPoint", 1, 1);
            shelf.pointsInShelf.Add(point.AddComponent<ShelfObject>());
        }
        return shelf;
    }
}
