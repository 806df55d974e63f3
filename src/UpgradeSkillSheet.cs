/*
 * Holds one skill upgrade row per level with time and damage values and costs. All rows sit in a
 * static table keyed by level, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeSkillSheet
{
	public int level;
	public float ratioTime;
	public float Time;
	public int ratioDamage;
	public int damage;
	public int star;
	public int gem;
	public static UpgradeSkillSheet Get (int level)
	{
		return dictionary [level];
	}
	public static Dictionary<int, UpgradeSkillSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, UpgradeSkillSheet> dictionary = new Dictionary<int, UpgradeSkillSheet>();
}
