/*
 * Holds one social quest row with a price and a friend count. All rows sit in a static table keyed
 * by numberOfOrder, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SocialInteractionSheet
{
	public int numberOfOrder;
	public string nameOfQuest;
	public int price;
	public int numberOfFriend;
	public static SocialInteractionSheet Get (int numberOfOrder)
	{
		return dictionary [numberOfOrder];
	}
	public static Dictionary<int, SocialInteractionSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, SocialInteractionSheet> dictionary = new Dictionary<int, SocialInteractionSheet>();
}
