/*
 * Deactivates itself 0.3 seconds after each enable. It deactivates sooner when it touches an
 * EnemyBullet-tagged collider, and it releases that bullet to the UbhObjectPool.
 */
using UnityEngine;
using System.Collections;

public class BulletFive : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(SetPool());
    }

    IEnumerator SetPool()
    {
        yield return new WaitForSeconds(0.3f);

        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var bullet = other.GetComponent<UbhBullet>();
        if(other.CompareTag("EnemyBullet"))
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(bullet, false);
            gameObject.SetActive(false);
        }
    }
}
