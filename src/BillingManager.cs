/*
 * Wraps store purchases for a fixed set of products, each mapped to a SKU string and a product
 * type in a static table. The component is a singleton: the first one found in the scene, or a new
 * one if none exists, becomes the instance and is kept across scene loads. Purchase looks the
 * product up and logs it. When IsInitialized is false, Purchase logs an error and calls Init,
 * which reads the debug flag. The success and cancel handlers map the SKU back to a product, save
 * non-consumable state in PlayerPrefs, switch AdMob off or on for the ad product, and then raise
 * the matching static event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using FenveFen;

public class BillingManager:MonoBehaviour {
	/// <summary>
	/// Subscribers get the product and whether it is consumable; the event is raised only after the
	/// purchase state has been saved.
	/// </summary>
	public static Action<BillingManager.Products, bool> OnPurchaseSucceded; 
	public static Action<BillingManager.Products, bool> OnPurchaseCancelled; 
	public static Action OnPurchaseFailure; 

	/// <summary>
	/// ToString yields e.g. "admob [NonConsumable]" for log output.
	/// </summary>
	public struct ProductProperties
	{
		public string sku;
		public ProductType type;

		public ProductProperties(string sku, ProductType type)
		{
			this.sku = sku;
			this.type = type;
		}

		public override string ToString ()
		{
			return sku + " [" + type + "]";
		}
	}

	/// <summary>
	/// Empty is what GetProduct returns when no SKU matches.
	/// </summary>
	public enum Products : int {
		Empty = 0,
		SKU_ADMOB = 1,
	};

	public enum ProductType : int {
		Consumable = 0,
		NonConsumable = 1,
		Subscription = 2,
	};

	/// <summary>
	/// GetProduct searches these values by SKU, so each SKU should be unique; with duplicates,
	/// whichever entry is enumerated first wins.
	/// </summary>
	static private Dictionary<Products, ProductProperties> Products_SKU =new Dictionary<Products, ProductProperties>() {
		{Products.SKU_ADMOB, new ProductProperties("admob", ProductType.NonConsumable)},
	};

	static string PUBLIC_KEY = string.Empty;


	bool debug_mode = false;
	bool _isInitialized = false;

	public bool IsInitialized { get {
			return false;
		} }

	/// <summary>
	/// Linear scan with case-sensitive string equality; a null or unknown alias falls through to
	/// Products.Empty.
	/// </summary>
	Products GetProduct(string sku_alias)
	{
		foreach (var kvp in Products_SKU) {
			ProductProperties p = kvp.Value;
			if (p.sku.Equals (sku_alias)) {
				return kvp.Key;
			}
		}

		return Products.Empty;
	}

	/// <summary>
	/// Copies the table's values in dictionary enumeration order, one slot per entry.
	/// </summary>
	ProductProperties[] GetProductIdentifiers()
	{
		ProductProperties[] res = new ProductProperties[Products_SKU.Count];
		int i = 0;

		foreach (var kvp in Products_SKU) {
			res [i++] = kvp.Value;
		}

		return res;
	}

	/// <summary>
	/// Errors are always logged; other messages appear only when Init has turned debug_mode on.
	/// </summary>
	void DebugLog(string s, bool error=false) 
	{
		if (debug_mode || error) {
			if (error) {
				Debug.LogError("BillingManager: " + s);
			} else {
				Debug.Log("BillingManager: " + s);
			}
		}
	}


	#region singleton staff

	private static BillingManager instance = null;
	/// <summary>
	/// Lazy lookup: it reuses a component already in the scene, otherwise it creates a
	/// "BillingManager" GameObject to host one.
	/// </summary>
	public static BillingManager  Instance
	{
		get
		{			
			if (instance ==  null)
			{
				// now we try to find manager
				BillingManager pm = FindObjectOfType< BillingManager>();
				if (pm == null) {
					GameObject go = new GameObject("BillingManager");
					pm = go.AddComponent<BillingManager> ();
				}

				SetInstance(pm);
			} 

			return instance;
		}
	}

	private static void SetInstance(BillingManager manager) {
		instance = manager;

		DontDestroyOnLoad(instance.gameObject);
	}

	void Awake () 
	{
		SetInstance (this);

		if (instance != this)
			DebugLog ("BillingManager: not allowed multiple instances", true);
	}
	#endregion

	void OnEnable()
	{
    }

	void OnDisable()
	{
	}

	/// <summary>
	/// Purchase calls Init again on its not-initialized path, so Init must be safe to call more
	/// than once.
	/// </summary>
	public void  Init()
	{
		debug_mode = ProjectSettingsManager.settings.billing_manager_debug;
	}
	#region public functions

	public void  Purchase(BillingManager.Products product) 
	{
		DebugLog ("Trying to purchase " + product);

		if (IsInitialized) {
			ProductProperties prod;
			if (Products_SKU.TryGetValue (product, out prod)) {
			} else {
				DebugLog ("Purchase " + product + " failed - no identifier found", true);
			}

			DebugLog ("Purchase " + prod.ToString ());
		} else { 
			DebugLog (product + " purchase failed, not initialized", true);
			Init ();
		}
	}

	[Obsolete("Use Purchase(Products product) instead.")]
	public void PurchaseSubscription(BillingManager.Products product) {
		Purchase (product);
	}

	/// <summary>
	/// An unknown SKU resolves to Empty, which GetProductType treats as NonConsumable, so the state
	/// is still saved, under "BillingManager:Product:Empty".
	/// </summary>
	void PurchaseSucceded(string sku)
	{
		DebugLog("purchaseSuccededEvent: '" + sku + "'");
		Products prod = GetProduct (sku);
		ProductType pt = GetProductType (prod);

		bool consumable = (pt == ProductType.Consumable);


		SavePurchaseState (prod, consumable, true);

		switch (prod) {
		case Products.SKU_ADMOB:
			ManagerGoogle.Instance.DisableAdmob ();
			break;
		}

		if (null != OnPurchaseSucceded) {
			OnPurchaseSucceded (prod, consumable);
		}
	}

	/// <summary>
	/// Mirrors the success path but stores 0 and re-enables AdMob for the ad product.
	/// </summary>
	private void purchaseCancelled(string sku )
	{
		DebugLog("purchaseCanceledEvent: '" + sku + "'");
		Products prod = GetProduct (sku);
		ProductType pt = GetProductType (prod);

		bool consumable = (pt == ProductType.Consumable);

		SavePurchaseState (prod, consumable, false);

		switch (prod) {
		case Products.SKU_ADMOB:
			ManagerGoogle.Instance.EnableAdmob ();
			break;
		}

		if (null != OnPurchaseCancelled) {
			OnPurchaseCancelled (prod, consumable);
		}
	}


	void PurchaseFailed()
	{
		if (null != OnPurchaseFailure) {
			OnPurchaseFailure ();
		}
	}

	#endregion

	#region purchase helper functions

	public ProductType GetProductType(string sku)
	{
		Products prod = GetProduct (sku);

		return GetProductType (prod);
	}

	/// <summary>
	/// Products missing from the table default to NonConsumable rather than failing.
	/// </summary>
	public ProductType GetProductType(Products prod)
	{
		ProductType pt = ProductType.NonConsumable;

		ProductProperties prop;
		if (Products_SKU.TryGetValue (prod, out prop)) {
			pt = prop.type;
		}

		return pt;
	}

	#endregion

	#region billing state

	/// <summary>
	/// Only a stored 1 counts as purchased; a missing key reads as 0.
	/// </summary>
	public static bool IsProductPurchased(Products prod) {
		return (PlayerPrefs.GetInt ( GetProductAlias (prod), 0) == 1);
	}

	/// <summary>
	/// Consumables are never written, so their purchased state is never stored here.
	/// </summary>
	private static void SavePurchaseState(Products prod, bool is_consumable, bool is_purchased) {
		if (!is_consumable)
			PlayerPrefs.SetInt (GetProductAlias(prod), is_purchased ? 1 : 0);
	}

	/// <summary>
	/// Gives keys like "BillingManager:Product:SKU_ADMOB"; renaming an enum member changes the key
	/// and orphans saved state.
	/// </summary>
	private static string GetProductAlias(Products prod) {
		return "BillingManager:Product:" + prod;
	}

	#endregion
}
