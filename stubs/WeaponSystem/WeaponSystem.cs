// Stand-in for the "2D Shooter Bullet & Weapon System" asset (global namespace): a WeaponSystem
// fires the bullet prefab of its equipped configuration along its up direction at that
// configuration's fire rate (shots per second) and bullet speed while autoFire is on; a Bullet
// flies on until it leaves the camera's view, then waits inactive for reuse by its prefab.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponSystem : MonoBehaviour
{
    [Serializable]
    public class WeaponConfiguration
    {
        public float weaponFireRate = 5;
        public float bulletSpeed = 10;
        public GameObject bulletPrefab;
    }

    public List<WeaponConfiguration> weaponConfigs = new List<WeaponConfiguration>();
    public bool autoFire = true;
    float fireRate, bulletSpeed, wait;
    GameObject bulletPrefab;
    readonly List<Bullet> bullets = new List<Bullet>();

    void Awake() { if (weaponConfigs.Count > 0) EquipWeaponConfiguration(0); }

    public void EquipWeaponConfiguration(int index)
    {
        fireRate = weaponConfigs[index].weaponFireRate;
        bulletSpeed = weaponConfigs[index].bulletSpeed;
        bulletPrefab = weaponConfigs[index].bulletPrefab;
    }

    void Update()
    {
        wait -= Time.deltaTime;
        if (!autoFire || bulletPrefab == null || fireRate <= 0 || wait > 0) return;
        wait = 1 / fireRate;
        var bullet = bullets.Find(b => b != null && b.prefab == bulletPrefab && !b.gameObject.activeSelf);
        if (bullet == null)
        {
            var go = Instantiate(bulletPrefab, transform.position, transform.rotation);
            bullet = go.GetComponent<Bullet>();
            if (bullet == null) bullet = go.AddComponent<Bullet>();
            bullet.prefab = bulletPrefab;
            bullets.Add(bullet);
        }
        bullet.transform.position = transform.position;
        bullet.transform.rotation = transform.rotation;
        bullet.velocity = transform.up * bulletSpeed;
        bullet.gameObject.SetActive(true);
    }
}

public class Bullet : MonoBehaviour
{
    internal Vector3 velocity;
    internal GameObject prefab;
    static Camera cam;

    void Update()
    {
        transform.position += velocity * Time.deltaTime;
        if (cam == null) cam = Camera.main;
        var v = cam != null ? cam.WorldToViewportPoint(transform.position) : Vector3.zero;
        if (v.x < -0.1f || v.x > 1.1f || v.y < -0.1f || v.y > 1.1f) gameObject.SetActive(false);
    }
}
