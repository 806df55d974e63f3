/*
 * Holds one achievement row and a static table of all rows keyed by numberOrder. The table starts
 * empty and is filled by Deserializer.Deserialize, so Get works only after that has run.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AchievementSheet
{
	public int numberOrder;
	public string nameOfAchievement;
	public int startNumberOfMissionToAchieve;
	public int amountOfNextAchievement;
	public int maxOfNumberMission;
	public int rewardStar;
	public int reward;
	public int amountOfNextReward;
	public string key;
	/// <summary>
	/// Indexer lookup that throws KeyNotFoundException for a numberOrder that was never loaded.
	/// </summary>
	public static AchievementSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, AchievementSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, AchievementSheet> dictionary = new Dictionary<int, AchievementSheet>();
}
