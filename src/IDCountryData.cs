/*
 * Holds country flag sprites, and CheckLoad builds a name-to-sprite lookup from the serialized
 * array on first use.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "IDCountryData", menuName = "GameData/IDCountryData")]
public class IDCountryData : ScriptableObject
{
	public Dictionary<string, Sprite> Sprites;

	public Sprite[] ListSprites;

	public void CheckLoad()
	{
		if (Sprites == null)
		{
			if (ListSprites != null)
			{
				Debug.Log("Init dictionary");
				Sprites = new Dictionary<string, Sprite>();
				for (int i = 0; i < ListSprites.Length; i++)
				{
					// Assigning by index means a duplicate sprite name keeps the later entry
					// instead of throwing.
					Sprites[ListSprites[i].name] = ListSprites[i];
				}
			}
			else
			{
				Debug.Log("ListSprites is null");
			}
		}
	}
}
