using System.Collections.Generic;
using UnityEngine;
using FenveFen;

/// <summary>
/// Управление тележкой(Для мяса и колбасы)
/// </summary>
public class TrolleyControllerInMeatDepartment : MonoBehaviour
{
    public List<GameObject> otherProducts; 
    public List<Product> products;
    public List<GameObject> packages;

	/// <summary>
	/// Only the direct children of this object become spawn points; they are collected in Start.
	/// </summary>
	public GameObject placeholdersGroup; // родительский обьект, содержащий точки для спавна тележек
	public Transform extraPlaceholder;  
    public List<GameObject> TrolleyPlaceHolders = new List<GameObject>();
	public Transform placeForProducts;
	private int maxCountObj = 2; // Максимальное количество товаров в тележки

	public List<GameObject> GetPakages 
	{
		get { return packages; }
	}

	public Transform GetPlace
	{
     	// There must be at least one placeholder, or the index is out of range.
     	get { return TrolleyPlaceHolders[Random.Range(0, TrolleyPlaceHolders.Count)].transform; }
	}

	public void AddPackage(GameObject package)
    {
        packages.Add(package);
        package.transform.parent = transform;
    }

	// Проверяем, есть ли в тележке данный продукт
	private bool Contains(Product product)
    {
        for (int i = 0; i < products.Count; i++)
        {
            if (products[i].GetId == product.GetId && products[i].GetTypeProduct == product.GetTypeProduct)
            {
                return true;
            }
        }
        return false;
    }

	//Взять продукт из тележки
    public Product GetProductForSlice()
    {
        // Products are taken last-in, first-out; returns null when the trolley is empty.
        if (products.Count!=0)
        {
            Product p = products[products.Count-1];
            products.RemoveAt(products.Count-1);
            return p;
        }
        return null;
    }

    public void AddProduct(Product product)
    {
        products.Add(product);
    }

    public void MoveToTrolley(Product product)
    {
	//Проверяем,можно ли положить продукт в трележку
        if (Contains(product) || products.Count >= 2 || !MeatAndCheeseDepartmentController.Instance.ContainsInTask(product.GetId, product.GetTypeProduct))
		{
            product.MoveToBack();
        }
		else
		{  //если можно положить
            products.Add(product);
            MeatAndCheeseDepartmentController.Instance.taskTable.PutAmark(product._id, product._type);
			// Filling the trolley moves straight to the slicer.
			if (products.Count >= maxCountObj)
			{
				MeatAndCheeseDepartmentController.Instance.GoToSlicer();
			}
		}
    }

    public void OnEnable()
    {
        EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
    }

	// Событие нажатия на обьект, перемещаем, данный продукт в нож, для резки
    private void EasyTouch_On_TouchStart(Gesture gesture)
    {
        // Reacts only to a tap on this trolley in the slicing scene while the game is idle and the
        // slicer is empty.
        if (gesture.pickedObject && SceneLoader.Instance.GetTargetScene() == Scenes.SlicingScene && gesture.pickedObject == gameObject && SceneSlicingController.Instance.GameState == SceneSlicingController.GameStates.Idle && SceneSlicingController.Instance.Slicer.GetObjectSlicing == null)
        {
            SceneSlicingController.Instance.MoveProductToSlice(GetProductForSlice());
        }
    }

    public void OnDisable()
    {
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
    }

    // Start is called before the first frame update
    void Start()
    {
		/*
         * Определяем возможные места для спавна тележек в магазине	
		*/
        foreach (Transform child in placeholdersGroup.transform)
		{
            TrolleyPlaceHolders.Add(child.gameObject);
		}
    }

    // Update is called once per frame
    void Update()
    {
    }
}
