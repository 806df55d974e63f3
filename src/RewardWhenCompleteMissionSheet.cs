/*
 * Holds one row per level with normal, hard and crazy reward values. All rows sit in a static
 * table keyed by level, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RewardWhenCompleteMissionSheet
{
	public int level;
	public int normal;
	public int hard;
	public int crazy;
	public static RewardWhenCompleteMissionSheet Get (int level)
	{
		return dictionary [level];
	}
	public static Dictionary<int, RewardWhenCompleteMissionSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, RewardWhenCompleteMissionSheet> dictionary = new Dictionary<int, RewardWhenCompleteMissionSheet>();
}
