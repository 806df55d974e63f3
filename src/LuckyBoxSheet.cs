using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One lucky box row, keyed by numberOfder. items, numberOfItem and ratioOfItem are read as
/// parallel arrays by index.
/// </summary>
[System.Serializable]
public class LuckyBoxSheet
{
	public int numberOfder;
	public string kindOfLuckyBox;
	public int starToOpen;
	public int gemToOpen;
	public string packageName;
	public string iapPrice;
	public float timeFreeCooldown;
	public float timeAdsCooldown;
	public string[] items;
	public int[] numberOfItem;
	public int[] ratioOfItem;
	/// <summary>
	/// Throws KeyNotFoundException when the key has not been loaded.
	/// </summary>
	public static LuckyBoxSheet Get (int numberOfder)
	{
		return dictionary [numberOfder];
	}
	public static Dictionary<int, LuckyBoxSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, LuckyBoxSheet> dictionary = new Dictionary<int, LuckyBoxSheet>();
}
