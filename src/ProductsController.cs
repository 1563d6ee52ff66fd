/*
 * Scene-wide lookup from departments to product types and their sprite lists, filled in the
 * inspector and reached through the static Instance that Awake assigns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductsController : MonoBehaviour
{
	[System.Serializable]
  	public struct ProductsType 
  	{
		 public EnumsOfGame.Department department;
		 public List<ProductsSprite> productsSprite;
  	}

  	[System.Serializable]
  	public struct ProductsSprite 
  	{
		 public EnumsOfGame.TypeProduct type;
		 public List<Sprite> sprites;
  	}

  	public static ProductsController Instance;

 	public List<ProductsType> products;

    public void Awake() 
	{
		Instance = this;
    }

    /// <summary>
    /// Scans every department in order and returns the sprite list of the first matching type, or
    /// null if the type appears nowhere. The returned list is the stored one, so edits to it change
    /// the registry.
    /// </summary>
    public List<Sprite> GetSpritesByType(EnumsOfGame.TypeProduct type)
    {
		for (int i = 0; i < products.Count; i++)
		{
	 		for (int j = 0; j < products[i].productsSprite.Count; j++)
			{
				if (products[i].productsSprite[j].type == type)
					return products[i].productsSprite[j].sprites;
			}
		}
		return null;
  	}

  	/// <summary>
  	/// Returns the first department entry that matches, or null when there is none.
  	/// </summary>
  	public List<ProductsSprite> GetSpritesByDepartament(EnumsOfGame.Department department)
  	{
		for (int i = 0; i < products.Count; i++)
		{
			if (products[i].department == department)
				return products[i].productsSprite;
		}
		return null;
  	}
}
