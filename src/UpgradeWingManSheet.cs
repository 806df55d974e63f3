/*
 * Holds one wingman upgrade row per level with ratio, bullet number and costs. All rows sit in a
 * static table keyed by level, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeWingManSheet
{
	public int level;
	public float Ratio;
	public float bulletNumber;
	public int star;
	public int gem;
	public static UpgradeWingManSheet Get (int level)
	{
		return dictionary [level];
	}
	public static Dictionary<int, UpgradeWingManSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, UpgradeWingManSheet> dictionary = new Dictionary<int, UpgradeWingManSheet>();
}
