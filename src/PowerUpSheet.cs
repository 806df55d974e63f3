/*
 * Holds one power-up data row with its descriptions and star price. All rows sit in a static table
 * keyed by numberOrder, which Deserializer.Deserialize fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PowerUpSheet
{
	public int numberOrder;
	public string name;
	public string type;
	public string description;
	public string vietnameseDescription;
	public int star;
	public static PowerUpSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, PowerUpSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, PowerUpSheet> dictionary = new Dictionary<int, PowerUpSheet>();
}
