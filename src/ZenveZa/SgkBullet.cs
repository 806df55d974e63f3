using System.Collections.Generic;
using UnityEngine;

namespace ZenveZa
{
    public enum TypeBullet { Base, Doub, Three, Five, SuperRocket }

    /// <summary>
    /// A bullet with its damage (power). An "EnemyBullet"-tagged one is listed in
    /// onScreenBulletList while it is active.
    /// </summary>
    public class SgkBullet : MonoBehaviour
    {
        public static readonly List<SgkBullet> onScreenBulletList = new List<SgkBullet>();
        public float power = 1;
        public GameObject explosionPrefab;

        protected virtual void Awake() { }

        void OnEnable()
        {
            if (CompareTag(TagName.EnemyBullet)) onScreenBulletList.Add(this);
        }

        void OnDisable() => onScreenBulletList.Remove(this);

        /// <summary>Explodes once and hides, ready for reuse.</summary>
        public virtual void Explosion()
        {
            if (!gameObject.activeInHierarchy) return;
            Fu.SpawnExplosion(explosionPrefab, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        }

        protected virtual void OnTriggerEnter2D(Collider2D c) { }
    }
}
