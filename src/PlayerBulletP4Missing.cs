/*
 * Sets a player bullet's damage in Start. The chosen aircraft's base damage for this bullet type
 * comes from AirCraftInfoSheet and is scaled by the bullet-damage upgrade level and that level's
 * sheet ratio. In the Demo scene power is left as it is.
 */
using Elite.Data;
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerBulletP4Missing : SgkBullet
{
    private Transform thisTrans;
    public TypeBullet typeBullet;
    private float airCraftBulletDamageBase;

    void Start()
    {
        thisTrans = transform;
        if (SceneManager.GetActiveScene().name == "Demo") return;
        float ratioDamageBullet = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).ratio;
        // Base, Doub, Three and Five each read their own column, and any other type reads
        // m_superrocket. Three takes the first entry of m_3way.
        if (typeBullet.Equals(TypeBullet.Base))
        {
            airCraftBulletDamageBase = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).baseBullet;
        }
        else if (typeBullet.Equals(TypeBullet.Doub))
        {
            airCraftBulletDamageBase = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_2rocket;
        }
        else if (typeBullet.Equals(TypeBullet.Three))
        {
            airCraftBulletDamageBase = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_3way[0];
        }
        else if (typeBullet.Equals(TypeBullet.Five))
        {
            airCraftBulletDamageBase = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_5way;
        }
        else
        {
            airCraftBulletDamageBase = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_superrocket;
        }
        // Example: base 10, ratio 0.1 and level 3 give 10 + 10 × 0.1 × 3 = 13.
        power = airCraftBulletDamageBase + airCraftBulletDamageBase * ratioDamageBullet * UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage);
    }
}
