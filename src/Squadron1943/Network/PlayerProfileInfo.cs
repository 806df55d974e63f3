/*
 * Snapshot of upgrade levels and plane choice that travels as a JSON string. ToString writes it
 * with JsonFx into Player.data, and StringToObject reads it back.
 */
using Elite.Data;
using JsonFx.Json;
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
    public class PlayerProfileInfo
    {
        public int upgradeDam;
        public int upgradeDrone;
        public int upgradeItem;
        public int upgradeSkill;
        public int upgradeFuel;
        public int playerCurChoosse;
        public int listPlane = 10000;
        public static PlayerProfileInfo GetCurProfile()
        {
            // Reads each upgrade kind's level and the current plane selection at call time, so the
            // snapshot does not follow later changes.
            return new PlayerProfileInfo()
            {
                upgradeDam = UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage),
                upgradeDrone = UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Wingman),
                upgradeItem = UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Item),
                upgradeSkill = UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Skill),
                upgradeFuel = UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Fuel),
                playerCurChoosse = ShowPopUpChoose.curPlayer,
                listPlane = ShowPopUpChoose.listPlane
            };
        }

        public override string ToString()
        {
            return JsonWriter.Serialize(this);
        }

        /// <summary>
        /// Inverse of ToString; returns a new instance whose fields come from the JSON text.
        /// </summary>
        public static PlayerProfileInfo StringToObject(string data)
        {
            return JsonReader.Deserialize<PlayerProfileInfo>(data);
        }
    }
}
