/*
 * Holds one shop pack row listing items, item counts and purchase data. All rows sit in a static
 * table keyed by numberOrder, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShopPackSheet
{
	public int numberOrder;
	public string name;
	public string description;
	public string[] items;
	public int[] numberOfItems;
	public string iapPackageName;
	public string packPrice;
	public static ShopPackSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, ShopPackSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, ShopPackSheet> dictionary = new Dictionary<int, ShopPackSheet>();
}
