/*
 * A three-way bullet. On Awake it takes the first entry of the chosen aircraft's m_3way damage and
 * scales it by the bullet-damage upgrade. On hitting an Item-tagged collider it explodes and
 * deactivates itself.
 */
using UnityEngine;
using ZenveZa;
using Elite.Data;
using UnityEngine.SceneManagement;

public class PlayerBulletThree : SgkBullet
{
    private Transform thisTrans;

    protected override void Awake()
    {
        thisTrans = transform;
        if (SceneManager.GetActiveScene().name == "Demo") return;
        float ratio = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).ratio;
        float baseDamage = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_3way[0];
        // Example: base 8, ratio 0.25 and level 2 give 8 + 8 × 0.25 × 2 = 12.
        power = baseDamage + baseDamage * ratio * UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage);
    }
    public override void Explosion()
    {
        // Once SetActive(false) has run, further calls do nothing, so each bullet explodes at most
        // once while active.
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
