/*
 * Plays a scripted ship sequence from Start: a sound, three pooled explosions at point1 to point3
 * with three particle objects and tauvo switched on, and a second sound. It then tweens the ship
 * to endPoint and deactivates it. The sequence methods are public and can also be called on their
 * own.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class Ship : MonoBehaviour
{
    public GameObject Ex1, Ex2;
    public Transform point1, point2,point3;
    public Vector3 endPoint;

    public GameObject partical1, partical2,partical3;

    public GameObject tauvo;

    private Transform thisTrans;
    private bool check;
    public void DestroyAnim()
    {
        gameObject.SetActive(false);
    }

    public void E1()
    {
        PoolManager.Pools["ExplosionPool"].Spawn(Ex1, point1.position, Quaternion.identity);
        SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.5f);
    }

    public void E2()
    {
        PoolManager.Pools["ExplosionPool"].Spawn(Ex2, point2.position, Quaternion.identity);
        SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.5f);
    }
    public void E3()
    {
        // Reuses Ex2 at point3, so only E1 spawns Ex1.
        PoolManager.Pools["ExplosionPool"].Spawn(Ex2, point3.position, Quaternion.identity);
        SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.5f);
    }

    public void Music()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.PlaneEnemy, 0.7f);
    }

    public void Maybaycatcanh()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.StartLevel,0.7f);
    }
    void Start()
    {
        thisTrans = transform;
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Timeline from Start: Music at 5 s, explosions at 8, 8.3 and 8.6 s, particles at 8.1, 8.4 and
    /// 8.7 s, tauvo at 8.6 s, and Maybaycatcanh at 8.8 s. The move runs from 9.3 s to 17.3 s.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(5);
        Music();

        yield return new WaitForSeconds(3);
        E1();

        yield return new WaitForSeconds(0.1f);
        partical1.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        E2();

        yield return new WaitForSeconds(0.1f);
        partical2.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        E3();

        tauvo.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        partical3.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        Maybaycatcanh();

        yield return new WaitForSeconds(0.5f);

        // endPoint is a world position. When the 8 second move ends, OnComplete deactivates the
        // object rather than destroying it.
        thisTrans.DOMove(endPoint, 8f).OnComplete(() =>
        {
            DestroyAnim();
        });
    }

}
