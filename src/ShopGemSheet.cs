/*
 * Holds one gem shop row with purchase data and a remove-ads flag. All rows sit in a static table
 * keyed by numberOrder, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShopGemSheet
{
	public int numberOrder;
	public string name;
	public int gemNumber;
	public string packageName;
	public bool isRemoveAds;
	public string gemPrice;
	public static ShopGemSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, ShopGemSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, ShopGemSheet> dictionary = new Dictionary<int, ShopGemSheet>();
}
