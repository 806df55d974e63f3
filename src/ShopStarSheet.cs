/*
 * Holds one star shop row linking a gem amount to a star amount. All rows sit in a static table
 * keyed by numberOrder, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShopStarSheet
{
	public int numberOrder;
	public string name;
	public int gemNumber;
	public int ratio;
	public int starNumber;
	public static ShopStarSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, ShopStarSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, ShopStarSheet> dictionary = new Dictionary<int, ShopStarSheet>();
}
