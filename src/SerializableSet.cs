/*
 * A ScriptableObject asset holding one array of rows per data sheet. Deserializer.Deserialize
 * reads every array and copies its rows into the matching sheet's static table. So each array must
 * be non-null when Deserialize runs, and the ids within each array must be distinct.
 */
using UnityEngine;

[System.Serializable]
public class SerializableSet:ScriptableObject
{
	public  AchievementSheet[] Achievements;
	 
	public  AirCraftInfoSheet[] AirCraftInfos;
	 
	public  DailyQuestSheet[] DailyQuests;
	 
	public  EndlessMissionInfoSheet[] EndlessMissionInfos;
	 
	public  LuckyBoxSheet[] LuckyBoxs;
	 
	public  PowerUpSheet[] PowerUps;
	 
	public  RewardWhenCompleteMissionSheet[] RewardWhenCompleteMissions;
	 
	public  ShopGemSheet[] ShopGems;
	 
	public  ShopPackSheet[] ShopPacks;
	 
	public  ShopStarSheet[] ShopStars;
	 
	public  SocialInteractionSheet[] SocialInteractions;
	 
	public  SpinSheet[] Spins;
	 
	public  UpgradeBulletDamageSheet[] UpgradeBulletDamages;
	 
	public  UpgradeFuelSheet[] UpgradeFuels;
	 
	public  UpgradeItemSheet[] UpgradeItems;
	 
	public  UpgradeSkillSheet[] UpgradeSkills;
	 
	public  UpgradeWingManSheet[] UpgradeWingMans;
}
