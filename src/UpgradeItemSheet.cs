/*
 * Holds one item upgrade row per level with ratio, times and costs. All rows sit in a static table
 * keyed by level, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeItemSheet
{
	public int level;
	public float Ratio;
	public float Times;
	public int star;
	public int gem;
	public static UpgradeItemSheet Get (int level)
	{
		return dictionary [level];
	}
	public static Dictionary<int, UpgradeItemSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, UpgradeItemSheet> dictionary = new Dictionary<int, UpgradeItemSheet>();
}
