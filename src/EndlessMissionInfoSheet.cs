/*
 * Holds one endless-mode mission row with its target and reward. All rows sit in a static table
 * keyed by numberOrder, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EndlessMissionInfoSheet
{
	public int numberOrder;
	public int mission;
	public int target;
	public int reward;
	public static EndlessMissionInfoSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, EndlessMissionInfoSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, EndlessMissionInfoSheet> dictionary = new Dictionary<int, EndlessMissionInfoSheet>();
}
