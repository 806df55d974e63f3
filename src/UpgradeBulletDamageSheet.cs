/*
 * Holds one bullet upgrade row per level, giving each weapon's value, fire rate and speed plus
 * star and gem costs. All rows sit in a static table keyed by level, which
 * Deserializer.Deserialize fills. Get throws KeyNotFoundException for a level that is not in the
 * data.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeBulletDamageSheet
{
	public int level;
	public float ratio;
	public float m_5way;
	public float m_3way;
	public float m_2rocket;
	public float superrocket;
	public int star;
	public int Gem;
	public float fireRate5Way;
	public float speed5Way;
	public float fireRate3Way;
	public float speed3Way;
	public float fireRate2Rocket;
	public float speed2Rocket;
	public float fireRateSuperRocket;
	public float speedSuperRocket;
	public static UpgradeBulletDamageSheet Get (int level)
	{
		return dictionary [level];
	}
	public static Dictionary<int, UpgradeBulletDamageSheet> GetDictionary ()
	{
		return dictionary;
	}
	static Dictionary<int, UpgradeBulletDamageSheet> dictionary = new Dictionary<int, UpgradeBulletDamageSheet>();
}
