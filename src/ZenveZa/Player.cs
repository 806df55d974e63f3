using System;
using DG.Tweening;
using Elite.Data;
using UnityEngine;

namespace ZenveZa.QuickAccess
{
    /// <summary>The plane in play; each part of the plane's prefab fills its slot when it wakes.</summary>
    public abstract class Player
    {
        public static Transform transform;
        public static APlayerAttack Attack;
        public static APlayerMove Move;
        public static PlayerHealth Health;
        public static PlayerState State;
    }
}

/// <summary>
/// Global twin of ZenveZa.QuickAccess.Player for the scripts that write QuickAccess.Player with
/// only `using ZenveZa;` (a type and a namespace of one name cannot both live in ZenveZa).
/// </summary>
public static class QuickAccess
{
    public abstract class Player : ZenveZa.QuickAccess.Player { }
}

namespace ZenveZa
{
    public enum MoveMode { Touch, Relative }

    public abstract class APlayerAttack : MonoBehaviour
    {
        public event Action<int> onBulletLevelChange;
        public event Action<string> onUseSkill;
        int bulletLevel;

        public virtual bool LockShot { get; set; }

        public virtual int BulletLevel
        {
            get => bulletLevel;
            set { bulletLevel = value; onBulletLevelChange?.Invoke(value); }
        }

        public virtual void UseSkill(string skillName) => onUseSkill?.Invoke(skillName);

        protected virtual void Awake() => QuickAccess.Player.Attack = this;
    }

    public abstract class APlayerMove : MonoBehaviour
    {
        public float speed;
        public MoveMode moveMode;

        public virtual bool LockMove { get; set; }

        /// <summary>Flies the plane to the destination in t seconds.</summary>
        public virtual Tweener AutoMove(Vector2 destination, float t = 1, TweenCallback onComplete = null)
        {
            return transform.DOMove(new Vector3(destination.x, destination.y, transform.position.z), t).OnComplete(onComplete);
        }

        /// <summary>Puts the plane at start, then flies it to the destination.</summary>
        public Tweener AutoMove(Vector2 start, Vector2 destination, float t)
        {
            transform.position = new Vector3(start.x, start.y, transform.position.z);
            return AutoMove(destination, t);
        }

        protected virtual void Awake()
        {
            QuickAccess.Player.Move = this;
            QuickAccess.Player.transform = transform;
        }
    }

    /// <summary>
    /// The plane's HP: enemy bullets cost their power, touching an enemy costs collisionDamage.
    /// At 0 the plane is hidden until Respawn.
    /// </summary>
    public class PlayerHealth : MonoBehaviour
    {
        public int maxHP;
        public bool playerCanTakeDamage = true;
        public int collisionDamage = 10;
        /// <summary>Raised with the change of HP (negative for a loss).</summary>
        public event Action<int> onCurrentHPChange;
        int currentHP;

        public int CurrentHP
        {
            get => currentHP;
            set
            {
                int change = value - currentHP;
                currentHP = value;
                onCurrentHPChange?.Invoke(change);
                if (currentHP <= 0 && change < 0) gameObject.SetActive(false);
            }
        }

        void Awake()
        {
            QuickAccess.Player.Health = this;
            int fuel = UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Fuel);
            maxHP = UpgradeFuelSheet.Get(fuel).ratioplus * fuel
                + AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).startFuel;
        }

        public void Respawn()
        {
            gameObject.SetActive(true);
            CurrentHP = maxHP;
        }

        void OnTriggerEnter2D(Collider2D c)
        {
            if (c.CompareTag(TagName.EnemyBullet))
            {
                var bullet = c.GetComponent<SgkBullet>();
                c.gameObject.SetActive(false);
                TakeDamage(bullet != null ? (int)bullet.power : 1);
            }
            else if (c.GetComponent<BaseEnemy>() != null)
            {
                TakeDamage(collisionDamage);
            }
        }

        void TakeDamage(int damage)
        {
            if (playerCanTakeDamage && currentHP > 0) CurrentHP = Mathf.Max(0, currentHP - damage);
        }
    }

    /// <summary>What the plane gathers in a level: it picks up the "Item"-tagged GameItems it touches.</summary>
    public class PlayerState : MonoBehaviour
    {
        public int Star, Gem;
        /// <summary>Seconds a weapon item lasts (the Item upgrade).</summary>
        public float itemActiveTime;
        public event Action<int> onAddStar;

        void Awake()
        {
            QuickAccess.Player.State = this;
            itemActiveTime = UpgradeItemSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Item)).Times;
        }

        void OnTriggerEnter2D(Collider2D c)
        {
            var item = c.CompareTag(TagName.Item) ? c.GetComponent<GameItem>() : null;
            if (item == null) return;
            Gem += item.gem;
            if (item.star > 0)
            {
                Star += item.star;
                onAddStar?.Invoke(item.star);
            }
            if (item.bulletLevel > 0) QuickAccess.Player.Attack.BulletLevel = item.bulletLevel;
            Fu.Despawn("ItemPool", c.transform);
        }
    }

    /// <summary>A pick-up: stars, gems, or a weapon item that sets the plane's bullet level.</summary>
    public class GameItem : MonoBehaviour
    {
        public int star, gem, bulletLevel;
    }
}
