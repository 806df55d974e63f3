/*
 * A player bullet that takes its base damage from the chosen aircraft's m_5way value and scales it
 * by the BulletDamage upgrade, except in the Demo scene. It explodes and deactivates on touching
 * an Item-tagged collider.
 */
using UnityEngine;
using Elite.Data;
using ZenveZa;
using UnityEngine.SceneManagement;

public class PlayerBulletFive : SgkBullet
{
    private Transform thisTrans;

    protected override void Awake()
    {
        thisTrans = transform;

        if (SceneManager.GetActiveScene().name == "Demo")
        {
            
        }
        else
        {
            float ratio = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).ratio;
            float baseDamage = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_5way;
            // In the Demo scene power keeps whatever value it had before Awake. Otherwise, for
            // example, base 8, ratio 0.25 and level 2 give 8 + 2 × 2 = 12.
            power = baseDamage + (baseDamage * ratio) * UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage);
        }
    }

    public override void Explosion()
    {
        if (gameObject.activeInHierarchy)
        {
            Fu.SpawnExplosion(explosionPrefab, thisTrans.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Item"))
        {
            Explosion();
        }
    }
}
