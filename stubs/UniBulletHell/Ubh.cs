// Stand-in for Uni Bullet Hell (global namespace, as in the asset): UbhShotCtrl fires the shots
// of its list one after another, each followed by its delay, round after round; a shot sends its
// bullets at the "Player"-tagged object (straight down without one), a linear shot at its fixed
// angle; UbhObjectPool reuses the bullet objects; a bullet flies on until it leaves the camera's
// view.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhSingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
    static T inst;
    /// <summary>The scene's instance, made on first use when the scene has none.</summary>
    public static T instance
    {
        get
        {
            if (inst == null) inst = FindObjectOfType<T>();
            if (inst == null) inst = new GameObject(typeof(T).Name).AddComponent<T>();
            return inst;
        }
    }
}

public class UbhObjectPool : UbhSingletonMonoBehavior<UbhObjectPool>
{
    readonly List<(GameObject prefab, UbhBullet bullet)> bullets = new List<(GameObject, UbhBullet)>();

    /// <summary>An idle bullet made from the prefab (or a new one), active at the position, at rest.</summary>
    public UbhBullet GetBullet(GameObject prefab, Vector3 position, bool forceInstantiate = false)
    {
        var idle = forceInstantiate ? null : bullets.Find(b => b.prefab == prefab && b.bullet != null && !b.bullet.gameObject.activeSelf).bullet;
        if (idle == null)
        {
            var go = Instantiate(prefab, position, Quaternion.identity, transform);
            idle = go.GetComponent<UbhBullet>();
            if (idle == null) idle = go.AddComponent<UbhBullet>();
            bullets.Add((prefab, idle));
        }
        idle.transform.position = position;
        idle.velocity = Vector3.zero;
        idle.gameObject.SetActive(true);
        return idle;
    }

    public void ReleaseBullet(UbhBullet bullet, bool destroy = false)
    {
        if (bullet == null) return;
        if (destroy) Destroy(bullet.gameObject);
        else bullet.gameObject.SetActive(false);
    }
}

public class UbhBullet : MonoBehaviour
{
    internal Vector3 velocity;
    static Camera cam;

    void Update()
    {
        if (velocity == Vector3.zero) return;
        transform.position += velocity * Time.deltaTime;
        if (cam == null) cam = Camera.main;
        var v = cam != null ? cam.WorldToViewportPoint(transform.position) : Vector3.zero;
        if (v.x < -0.2f || v.x > 1.2f || v.y < -0.2f || v.y > 1.2f) UbhObjectPool.instance.ReleaseBullet(this);
    }
}

/// <summary>A shot of m_bulletNum bullets fanned m_betweenAngle degrees apart.</summary>
public class UbhBaseShot : MonoBehaviour
{
    public GameObject m_bulletPrefab;
    public int m_bulletNum = 1;
    public float m_bulletSpeed = 3;
    public float m_betweenAngle = 15;

    public virtual void Shot()
    {
        if (m_bulletPrefab == null) return;
        var aim = Aim();
        for (int i = 0; i < m_bulletNum; i++)
        {
            var dir = Quaternion.AngleAxis((i - (m_bulletNum - 1) / 2f) * m_betweenAngle, Vector3.forward) * aim;
            UbhObjectPool.instance.GetBullet(m_bulletPrefab, transform.position).velocity = dir * m_bulletSpeed;
        }
    }

    /// <summary>The middle bullet's direction: at the "Player"-tagged object (straight down without one).</summary>
    protected virtual Vector3 Aim()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        return player != null ? (player.transform.position - transform.position).normalized : Vector3.down;
    }
}

/// <summary>A shot fanned around a fixed direction: m_angle degrees from straight up, counter-clockwise (180 is down).</summary>
public class UbhLinearShot : UbhBaseShot
{
    public float m_angle = 180;

    protected override Vector3 Aim() => Quaternion.AngleAxis(m_angle, Vector3.forward) * Vector3.up;
}

public class UbhShotCtrl : MonoBehaviour
{
    [Serializable]
    public class ShotInfo
    {
        public UbhBaseShot m_shotObj;
        public float m_afterDelay = 1;
    }

    public bool m_startOnAwake = true;
    public float m_startOnAwakeDelay = 1;
    public List<ShotInfo> m_shotList = new List<ShotInfo>();
    Coroutine routine;

    /// <summary>Enabling starts the shots (after the start delay) when m_startOnAwake is set; disabling stops them.</summary>
    void OnEnable() { if (m_startOnAwake) StartShotRoutine(m_startOnAwakeDelay); }
    void OnDisable() => StopShotRoutine();

    public void StartShotRoutine(float startDelay = 0)
    {
        StopShotRoutine();
        routine = StartCoroutine(Shoot(startDelay));
    }

    public void StopShotRoutine()
    {
        if (routine != null) StopCoroutine(routine);
        routine = null;
    }

    IEnumerator Shoot(float startDelay)
    {
        if (startDelay > 0) yield return new WaitForSeconds(startDelay);
        while (m_shotList.Count > 0)
        {
            foreach (var shot in m_shotList.ToArray())
            {
                if (shot.m_shotObj != null) shot.m_shotObj.Shot();
                yield return new WaitForSeconds(shot.m_afterDelay);
            }
        }
    }
}
