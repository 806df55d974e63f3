/*
 * A player bullet that, on touching an Item-tagged collider, spawns its explosion prefab at its
 * position and deactivates. The activeInHierarchy check stops a second call from spawning another
 * explosion.
 */
using ZenveZa;
using UnityEngine;

public class PlayerBullet : SgkBullet
{
    private Transform thisTrans;

    protected override void Awake()
    {
        thisTrans = transform;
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
