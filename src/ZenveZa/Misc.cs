using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

/// <summary>The game's object tags.</summary>
public static class TagName
{
    public const string PlayerBullet = "PlayerBullet";
    public const string EnemyBullet = "EnemyBullet";
    public const string Item = "Item";
    public const string DeadZone = "DeadZone";
}

namespace ZenveZa
{
    public static class Const
    {
        public static Transform ExplosionPoolTransform => PoolManager.Pools["ExplosionPool"].group;
    }

    public static partial class Fu
    {
        /// <summary>An explosion from the "ExplosionPool" (none for a missing prefab).</summary>
        public static void SpawnExplosion(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (prefab != null) PoolManager.Pools["ExplosionPool"].Spawn(prefab, pos, rot);
        }

        /// <summary>Returns the object to the named pool if it came from there, else hides it.</summary>
        internal static void Despawn(string pool, Transform t)
        {
            if (PoolManager.Pools.TryGetValue(pool, out var p) && p.IsSpawned(t)) p.Despawn(t);
            else t.gameObject.SetActive(false);
        }
    }

    public static partial class Extensions
    {
        /// <summary>Runs the action count times, seconds apart; the first at once when doOnStart.</summary>
        public static Coroutine DoActionEveryTime(this MonoBehaviour mono, float seconds, int count, Action action, bool doOnStart = false)
        {
            return mono.StartCoroutine(Every(seconds, count, action, doOnStart));
        }

        static IEnumerator Every(float seconds, int count, Action action, bool doOnStart)
        {
            for (int i = 0; i < count; i++)
            {
                if (i > 0 || !doOnStart) yield return new WaitForSeconds(seconds);
                action();
            }
        }
    }

    /// <summary>The warning marker a bomber turn drops before its enemy.</summary>
    public class WarningBomb : MonoBehaviour { }

    /// <summary>
    /// The clouds: a cloud that has fallen past the bottom waits in cloudWaitList and is sent
    /// down again after cloudInterval seconds. onStop makes them race (a stage transition).
    /// </summary>
    public class PoolCloud : SgkSingleton<PoolCloud>
    {
        public bool onStop;
        public List<Cloud> cloudWaitList = new List<Cloud>();
        public GameObject cloudMid1, cloudMid2;
        public float cloudInterval = 2;
        float wait;

        void Update()
        {
            wait -= Time.deltaTime;
            if (wait > 0 || cloudWaitList.Count == 0) return;
            wait = cloudInterval;
            var cloud = cloudWaitList[0];
            cloudWaitList.RemoveAt(0);
            cloud.isMoving = true;
            cloud.gameObject.SetActive(true);
        }

        /// <summary>After a stage transition: the clouds resume, the plane is freed, the next wave starts and a mid cloud sweeps down.</summary>
        public void MoveMidCloudAndNextWave()
        {
            onStop = false;
            QuickAccess.Player.Move.LockMove = false;
            QuickAccess.Player.Attack.LockShot = false;
            SgkSingleton<LevelManagerCore>.Instance.NextWave();
            cloudMid1.transform.SetPositionY(30);
            cloudMid1.SetActive(true);
            cloudMid1.transform.DOMoveY(-20, 3).OnComplete(() => cloudMid1.SetActive(false));
        }
    }
}
