/*
 * Builds the shopping task for each active department and tracks the goods placed in the catalog,
 * some flagged as discounted. Awake publishes the instance; Start creates the lists, activates all
 * three departments and builds tasks once, so the goods methods and GetTaskByDepartment depend on
 * Start having run. CreateGameTask draws random products from ProductsController for each
 * department but favours goods already in goodsInCatalog. Main keeps plain sprites; the other two
 * keep StructTask entries with a product type and an amount.
 */
using UnityEngine;
using System.Collections.Generic;
using FenveFen;

public class GameTaskController : MonoBehaviour
{
    /// <summary>
    /// One task entry: the good to show, its product type and the amount required.
    /// </summary>
    [System.Serializable]
    public struct StructTask
    {
        public Sprite sprite;
        public EnumsOfGame.TypeProduct type;
        public int count;
    }
    public static GameTaskController Instance;

    private List<Sprite> mainDepartmentTask;
    private List<StructTask> meatAndCheeseDepartmentTask; 
    private List<StructTask> vegetablesAndFruitsDepartmentTask;

    private List<EnumsOfGame.Department> listActiveDepartments;

    private bool _initialised;

    /// <summary>
    /// Discounted goods are also added to goodsInCatalog, so that list holds every placed good and
    /// discountedGoods a subset.
    /// </summary>
    private List<Sprite> discountedGoods;
    private List<Sprite> goodsInCatalog;

    /// <summary>
    /// Duplicates are kept and Remove drops only the first match, so a good added twice needs two
    /// removals.
    /// </summary>
    public void AddDiscountedGoods(Sprite sprite, bool isDiscount)
    {
        if (isDiscount)
        {
            discountedGoods.Add(sprite);
        }
        goodsInCatalog.Add(sprite);
    }

    public void RemoveDiscountedGoods(Sprite sprite, bool isDiscount)
    {
        if (isDiscount)
        {
            discountedGoods.Remove(sprite);
        }
        goodsInCatalog.Remove(sprite);
    }

    /// <summary>
    /// With isDiscount only discountedGoods is searched; otherwise the full catalog.
    /// </summary>
    public bool Contains(Sprite sprite, bool isDiscount)
    {
        if (isDiscount) return discountedGoods.Contains(sprite);
        return goodsInCatalog.Contains(sprite);
    }

    public List<EnumsOfGame.Department> GetListActiveDepartments => listActiveDepartments;

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Empties both goods lists but keeps the tasks already built.
    /// </summary>
    public void Release()
    {
        goodsInCatalog.Clear();
        discountedGoods.Clear();
    }

    public void CreateGameTask()
    {
        _initialised = true;
        int count = 0;
        List<int> listNumber = new List<int>();
        List<ProductsController.ProductsSprite> listProduct = new List<ProductsController.ProductsSprite>();
        // Each list is rebuilt from scratch; clearing the old one first also empties any list a
        // caller still holds from GetTaskByDepartment.
        if (listActiveDepartments.Contains(EnumsOfGame.Department.Main))
        {
            if (mainDepartmentTask != null) mainDepartmentTask.Clear();
            mainDepartmentTask = new List<Sprite>();
            count = 5;
            listProduct = ProductsController.Instance.GetSpritesByDepartament(EnumsOfGame.Department.Main);
            // Only the first product group of Main is used; five indices into it are drawn and
            // taken in order.
            listNumber = Utils.GetRandomNumbersList(count, listProduct[0].sprites.Count);
            for (int i = 0; i < count; i++)
            {
                mainDepartmentTask.Add(listProduct[0].sprites[listNumber[i]]);
            }

            // Each catalog good in the main group that is not yet a task replaces the first task
            // slot that does not hold a catalog good, so every pick keeps its own slot.
            for (int i = 0; i < goodsInCatalog.Count; i++)
            {
                // Example: tasks [A,B,C,D,E] and catalog goods B and F from this group: B is
                // already a task, F replaces A as the first slot not in the catalog. Once every
                // slot holds a catalog good, further picks are dropped.
                if (listProduct[0].sprites.Contains(goodsInCatalog[i]) && !mainDepartmentTask.Contains(goodsInCatalog[i]))
                {
                    for (int j = 0; j < mainDepartmentTask.Count; j++)
                    {
                        if (!goodsInCatalog.Contains(mainDepartmentTask[j]))
                        {
                            mainDepartmentTask[j] = goodsInCatalog[i];
                            break;
                        }
                    }
                }
            }


        }

        if (listActiveDepartments.Contains(EnumsOfGame.Department.CheeseAndMeat))
        {
            if (meatAndCheeseDepartmentTask != null) meatAndCheeseDepartmentTask.Clear();
            meatAndCheeseDepartmentTask = new List<StructTask>();
            StructTask task;
            task = new StructTask();

            listProduct = ProductsController.Instance.GetSpritesByDepartament(EnumsOfGame.Department.CheeseAndMeat);
            bool isFind = false;
            // One pass per product group: every catalog good from that group adds its own entry,
            // and a group with none gets one random sprite.
            for (int i = 0; i < listProduct.Count; i++)
            {
                isFind = false;

                for (int j = 0; j < goodsInCatalog.Count; j++)
                {
                    if (listProduct[i].sprites.Contains(goodsInCatalog[j]))
                    {
                        if (listProduct[i].sprites.Contains(goodsInCatalog[j]))
                        {
                            isFind = true;
                            task.sprite = goodsInCatalog[j];
                            task.type = listProduct[i].type;
                            int countScale = Mathf.FloorToInt(task.sprite.bounds.size.x + task.sprite.bounds.size.y);
                            // The integer Range excludes its upper bound, so amounts run from 15
                            // to 34 and ignore sprite size.
                            task.count = UnityEngine.Random.Range(15, 35);
                            meatAndCheeseDepartmentTask.Add(task);
                        }
                    }
                }

                if (!isFind)
                {
                    task.sprite = listProduct[i].sprites[UnityEngine.Random.Range(0, listProduct[i].sprites.Count)];
                    task.type = listProduct[i].type;
                    int countScale = Mathf.FloorToInt(task.sprite.bounds.size.x + task.sprite.bounds.size.y);
                    task.count = UnityEngine.Random.Range(15, 35);
                    meatAndCheeseDepartmentTask.Add(task);
                }
            }
        }


        // Aims for two entries: catalog fruits become entries first, catalog vegetables are only
        // noted, the gaps are filled with random sprites, and noted vegetables are appended last.
        if (listActiveDepartments.Contains(EnumsOfGame.Department.FruitAndVegetable))
        {
            if (vegetablesAndFruitsDepartmentTask != null) vegetablesAndFruitsDepartmentTask.Clear();
            StructTask task;
            vegetablesAndFruitsDepartmentTask = new List<StructTask>();
            count = 2;
            listProduct = ProductsController.Instance.GetSpritesByDepartament(EnumsOfGame.Department.FruitAndVegetable);
            bool isFindVegetables = false;
            for (int i = 0; i < goodsInCatalog.Count; i++)
            {
                for (int j = 0; j < listProduct.Count; j++)
                {
                    if (listProduct[j].sprites.Contains(goodsInCatalog[i]))
                    {
                        if (listProduct[j].type == EnumsOfGame.TypeProduct.Fruits)
                        {
                            task.sprite = goodsInCatalog[i];
                            task.type = listProduct[j].type;
                            int countScale = Mathf.FloorToInt(task.sprite.bounds.size.x + task.sprite.bounds.size.y);
                            // Amount scales with sprite size: bounds 1.2 by 0.9 sum to 2.1,
                            // floored to 2, so 8 to 10 becomes 16 to 20.
                            task.count = UnityEngine.Random.Range(8, 11) * countScale;
                            vegetablesAndFruitsDepartmentTask.Add(task);
                        }
                        if (listProduct[j].type == EnumsOfGame.TypeProduct.Vegetables)
                        {
                            isFindVegetables = true;
                        }
                    }
                }

            }

            // Starts at the current count and uses group index i: with no catalog goods groups 0
            // and 1 are drawn, with one catalog fruit only group 1, and with two or more fruits
            // nothing. A noted vegetable skips i = 1, leaving that place to the vegetable added
            // below.
            for (int i = vegetablesAndFruitsDepartmentTask.Count; i < count; i++)
            {
                task.sprite = listProduct[i].sprites[UnityEngine.Random.Range(0, listProduct[i].sprites.Count)];
                task.type = listProduct[i].type;
                int countScale = Mathf.FloorToInt(task.sprite.bounds.size.x + task.sprite.bounds.size.y);
                task.count = UnityEngine.Random.Range(8, 11) * countScale;
                if (isFindVegetables)
                {
                    if (i != 1) vegetablesAndFruitsDepartmentTask.Add(task);
                }
                else
                {
                    vegetablesAndFruitsDepartmentTask.Add(task);
                }
            }
            if (isFindVegetables)
            {
                for (int i = 0; i < goodsInCatalog.Count; i++)
                {
                    for (int j = 0; j < listProduct.Count; j++)
                    {
                        if (listProduct[j].sprites.Contains(goodsInCatalog[i]))
                        {
                            if (listProduct[j].type == EnumsOfGame.TypeProduct.Vegetables)
                            {
                                task.sprite = goodsInCatalog[i];
                                task.type = listProduct[j].type;
                                int countScale = Mathf.FloorToInt(task.sprite.bounds.size.x + task.sprite.bounds.size.y);
                                task.count = UnityEngine.Random.Range(8, 11) * countScale;
                                vegetablesAndFruitsDepartmentTask.Add(task);
                            }
                        }
                    }
                }
            }
        }
    }

    public void Start()
    {
        discountedGoods = new List<Sprite>();
        goodsInCatalog = new List<Sprite>();
        listActiveDepartments = new List<EnumsOfGame.Department>() {
            EnumsOfGame.Department.Main,
            EnumsOfGame.Department.CheeseAndMeat,
            EnumsOfGame.Department.FruitAndVegetable
        };

        if (!_initialised)
        {
            _initialised = true;
            CreateGameTask();
        }
    }

    /// <summary>
    /// T must match the stored element type, Sprite for Main and StructTask for the others; a
    /// mismatch, an unknown department or a list not yet built returns null.
    /// </summary>
    public List<T> GetTaskByDepartment<T>(EnumsOfGame.Department department)
    {
        switch (department)
        {
            case EnumsOfGame.Department.CheeseAndMeat:
                return meatAndCheeseDepartmentTask as List<T>;
            case EnumsOfGame.Department.FruitAndVegetable:
                return vegetablesAndFruitsDepartmentTask as List<T>;
            case EnumsOfGame.Department.Main:
                return mainDepartmentTask as List<T>;
        }

        return null;
    }
}
