/*
 * Holds one fuel upgrade row per level with Hp and star and gem costs. All rows sit in a static
 * table keyed by level, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeFuelSheet
{
	public int level;
	public int ratioplus;
	public int Hp;
	public int star;
	public int gem;
	public static UpgradeFuelSheet Get (int level)
	{
		return dictionary [level];
	}
	public static Dictionary<int, UpgradeFuelSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, UpgradeFuelSheet> dictionary = new Dictionary<int, UpgradeFuelSheet>();
}
