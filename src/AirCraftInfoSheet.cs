/*
 * Holds one aircraft's data row: damage and fuel ratios, per-weapon values, fire rates and bullet
 * speeds, and prices. It also keeps a static table of every row keyed by numberOrder.
 * Deserializer.Deserialize fills that table, and until it runs the table is empty and Get throws.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AirCraftInfoSheet
{
	public int numberOrder;
	public string name;
	public float ratioDamage;
	public float ratioFuel;
	public int startFuel;
	public float baseBullet;
	public float m_5way;
	public float[] m_3way;
	public float m_2rocket;
	public float m_superrocket;
	public float damageWingman;
	public float timeCoolDownSkill;
	public int starToBuy;
	public int gemToBuy;
	public string iapPrice;
	public string packageName;
	public string description;
	public bool isUnlock;
	public float fireRateBase;
	public float speedBulletBase;
	public float fireRate5Way;
	public float speedBullet5Way;
	public float fireRate3Way;
	public float speedBullet3Wat;
	public float fireRate2Rocket;
	public float speedBullet2Rocket;
	public float m_superrocket_fireRate;
	public float m_superrocket_speed;
	public string nameToDisplay;
	/// <summary>
	/// Throws KeyNotFoundException for any numberOrder not present in the loaded rows.
	/// </summary>
	public static AirCraftInfoSheet Get (int numberOrder)
	{
		return dictionary [numberOrder];
	}
	public static Dictionary<int, AirCraftInfoSheet> GetDictionary ()
	{
		return dictionary;
	}
	/// <summary>
	/// GetDictionary returns this same instance, so anything added or removed through it changes
	/// what Get sees for every caller.
	/// </summary>
	static Dictionary<int, AirCraftInfoSheet> dictionary = new Dictionary<int, AirCraftInfoSheet>();
}
