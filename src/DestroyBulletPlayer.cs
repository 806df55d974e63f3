/*
 * Trigger zone that switches off the GameObject of any collider tagged tagBulletPlayer that
 * carries a Bullet component.
 */
using UnityEngine;

public class DestroyBulletPlayer : MonoBehaviour
{
    public string tagBulletPlayer = "PlayerBullet";

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag(tagBulletPlayer))
        {
            var bullet = col.GetComponent<Bullet>();
            if (bullet != null)
            {
                bullet.gameObject.SetActive(false);
            }
        }
    }
}
