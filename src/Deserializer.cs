/*
 * Copies every row of a SerializableSet into the static table of its sheet class. Each table is
 * keyed by that sheet's own id field: numberOrder, orderNumber, numberOfder, numberOfOrder or
 * level. The tables are only appended to, never cleared. A second call, or two rows sharing an id
 * within one array, makes Dictionary.Add throw ArgumentException and stops the loading of all
 * later sheets. A null array in the set throws NullReferenceException at its Length check.
 */
using UnityEngine;

public class Deserializer
{
    /// <summary>
    /// Sheets load from top to bottom, so an exception on one sheet leaves every earlier table
    /// filled and every later table empty.
    /// </summary>
    public static void Deserialize(SerializableSet set)
    {
        // "Achievement"
        for(int i = 0; i < set.Achievements.Length; i++)
        {
            AchievementSheet.GetDictionary().Add(set.Achievements[i].numberOrder, set.Achievements[i]);
        }
        
        
        // "AirCraftInfo"
        for(int i = 0; i < set.AirCraftInfos.Length; i++)
        {
            AirCraftInfoSheet.GetDictionary().Add(set.AirCraftInfos[i].numberOrder, set.AirCraftInfos[i]);
        }
        
        
        // "DailyQuest"
        for(int i = 0; i < set.DailyQuests.Length; i++)
        {
            DailyQuestSheet.GetDictionary().Add(set.DailyQuests[i].orderNumber, set.DailyQuests[i]);
        }
        
        
        // "EndlessMissionInfo"
        for(int i = 0; i < set.EndlessMissionInfos.Length; i++)
        {
            EndlessMissionInfoSheet.GetDictionary().Add(set.EndlessMissionInfos[i].numberOrder, set.EndlessMissionInfos[i]);
        }
        
        
        // "LuckyBox"
        for(int i = 0; i < set.LuckyBoxs.Length; i++)
        {
            // LuckyBoxSheet rows are keyed by their numberOfder field, and SocialInteractionSheet
            // rows further down by numberOfOrder.
            LuckyBoxSheet.GetDictionary().Add(set.LuckyBoxs[i].numberOfder, set.LuckyBoxs[i]);
        }
        
        
        // "PowerUp"
        for(int i = 0; i < set.PowerUps.Length; i++)
        {
            PowerUpSheet.GetDictionary().Add(set.PowerUps[i].numberOrder, set.PowerUps[i]);
        }
        
        
        // "RewardWhenCompleteMission"
        for(int i = 0; i < set.RewardWhenCompleteMissions.Length; i++)
        {
            // This and the upgrade sheets below are keyed by level, so each level may appear only
            // once per sheet. For example, a second UpgradeFuels row with level 3 throws on Add.
            RewardWhenCompleteMissionSheet.GetDictionary().Add(set.RewardWhenCompleteMissions[i].level, set.RewardWhenCompleteMissions[i]);
        }
        
        
        // "ShopGem"
        for(int i = 0; i < set.ShopGems.Length; i++)
        {
            ShopGemSheet.GetDictionary().Add(set.ShopGems[i].numberOrder, set.ShopGems[i]);
        }
        
        
        // "ShopPack"
        for(int i = 0; i < set.ShopPacks.Length; i++)
        {
            ShopPackSheet.GetDictionary().Add(set.ShopPacks[i].numberOrder, set.ShopPacks[i]);
        }
        
        
        // "ShopStar"
        for(int i = 0; i < set.ShopStars.Length; i++)
        {
            ShopStarSheet.GetDictionary().Add(set.ShopStars[i].numberOrder, set.ShopStars[i]);
        }
        
        
        // "SocialInteraction"
        for(int i = 0; i < set.SocialInteractions.Length; i++)
        {
            SocialInteractionSheet.GetDictionary().Add(set.SocialInteractions[i].numberOfOrder, set.SocialInteractions[i]);
        }
        
        
        // "Spin"
        for(int i = 0; i < set.Spins.Length; i++)
        {
            SpinSheet.GetDictionary().Add(set.Spins[i].numberOrder, set.Spins[i]);
        }
        
        
        // "UpgradeBulletDamage"
        for(int i = 0; i < set.UpgradeBulletDamages.Length; i++)
        {
            UpgradeBulletDamageSheet.GetDictionary().Add(set.UpgradeBulletDamages[i].level, set.UpgradeBulletDamages[i]);
        }
        
        
        // "UpgradeFuel"
        for(int i = 0; i < set.UpgradeFuels.Length; i++)
        {
            UpgradeFuelSheet.GetDictionary().Add(set.UpgradeFuels[i].level, set.UpgradeFuels[i]);
        }
        
        
        // "UpgradeItems"
        for(int i = 0; i < set.UpgradeItems.Length; i++)
        {
            UpgradeItemSheet.GetDictionary().Add(set.UpgradeItems[i].level, set.UpgradeItems[i]);
        }
        
        
        // "UpgradeSkill"
        for(int i = 0; i < set.UpgradeSkills.Length; i++)
        {
            UpgradeSkillSheet.GetDictionary().Add(set.UpgradeSkills[i].level, set.UpgradeSkills[i]);
        }
        
        
        // "UpgradeWingMan"
        for(int i = 0; i < set.UpgradeWingMans.Length; i++)
        {
            UpgradeWingManSheet.GetDictionary().Add(set.UpgradeWingMans[i].level, set.UpgradeWingMans[i]);
        }
        
    }
}
