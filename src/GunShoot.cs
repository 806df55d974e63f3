/*
 * While enabled, this repeatedly fires the bullet prefab Dan from this object's position through
 * the shared UbhObjectPool, but only while the player's movement is unlocked.
 */
using ZenveZa;
using UnityEngine;

public class GunShoot : MonoBehaviour
{
    public GameObject Dan;

    [SerializeField] private float TimeWaitShoot = 5f;
    [SerializeField] private float TimeRepeat = 5f;
    private void OnEnable()
    {
        // The first shot comes after TimeWaitShoot seconds, then one every TimeRepeat seconds.
        // OnDisable cancels this, so re-enabling does not stack a second schedule. Shots skipped
        // while movement is locked are not made up later.
        InvokeRepeating("Shoot", TimeWaitShoot, TimeRepeat);
    }

    private void OnDisable()
    {
        CancelInvoke("Shoot");
    }

    public void Shoot()
    {
        if (!ZenveZa.QuickAccess.Player.Move.LockMove)
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.GetBullet(Dan, transform.position, false);
        }
    }
}
