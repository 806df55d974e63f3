/*
 * Releases this bullet back to the UbhObjectPool 1.3 seconds after each time it is enabled.
 */
using UnityEngine;
using System.Collections;

public class BulletSingle : MonoBehaviour
{

    private void OnEnable()
    {
        StartCoroutine(SetPool());
    }

    IEnumerator SetPool()
    {
        yield return new WaitForSeconds(1.3f);

        UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(GetComponent<UbhBullet>(), false);
    }
}
