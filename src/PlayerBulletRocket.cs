/*
 * A rocket bullet. On Awake it takes the chosen aircraft's m_superrocket damage and scales it by
 * the bullet-damage upgrade. On touching an Item-tagged collider it spawns an explosion and
 * deactivates itself.
 */
using UnityEngine;
using ZenveZa;
using Elite.Data;
using UnityEngine.SceneManagement;

public class PlayerBulletRocket : SgkBullet
{
    private Transform thisTrans;

    protected override void Awake()
    {
        // thisTrans is set before the Demo return so Explosion can use it in every scene.
        thisTrans = transform;
        if (SceneManager.GetActiveScene().name == "Demo") return;
        float ratio = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).ratio;
        float baseDamage = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_superrocket;
        power = baseDamage + baseDamage * ratio * UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage);
    }
    public override void Explosion()
    {
        // Only an active bullet explodes, so calls after it is deactivated spawn no second
        // explosion.
        if (gameObject.activeInHierarchy)
        {
            Fu.SpawnExplosion(explosionPrefab, thisTrans.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        // Colliders with other tags are ignored here.
        if (c.CompareTag("Item"))
        {
            Explosion();
        }
    }
}
