/*
 * Holds one spin item row with a count and a ratio. All rows sit in a static table keyed by
 * numberOrder, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpinSheet
{
	public int numberOrder;
	public string name;
	public int numberOfItem;
	public int ratioOfItem;
	public static SpinSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, SpinSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, SpinSheet> dictionary = new Dictionary<int, SpinSheet>();
}
