/*
 * Holds one daily quest row with its star reward, gem reward and target. All rows sit in a static
 * table keyed by orderNumber, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyQuestSheet
{
	public int orderNumber;
	public string name;
	public string description;
	public int starReward;
	public int gemReward;
	public int questTarget;
	public string key;
	public static DailyQuestSheet Get (int orderNumber)
	{
		return dictionary [orderNumber];
	}
	public static Dictionary<int, DailyQuestSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, DailyQuestSheet> dictionary = new Dictionary<int, DailyQuestSheet>();
}
