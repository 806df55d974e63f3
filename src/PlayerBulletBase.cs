/*
 * A player bullet whose power is set in Awake from the chosen aircraft's baseBullet and the
 * BulletDamage upgrade level, except in the Demo scene. Touching an Item-tagged collider explodes
 * and deactivates it.
 */
using UnityEngine;
using Elite.Data;
using ZenveZa;
using UnityEngine.SceneManagement;

public class PlayerBulletBase : SgkBullet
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
            float baseDamage = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).baseBullet;
            // power = base × (1 + ratio × level). For example, base 10, ratio 0.1 and level 3 give
            // 10 + 1 × 3 = 13.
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
