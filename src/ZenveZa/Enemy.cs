using SWS;
using UnityEngine;

namespace ZenveZa
{
    public enum EnemyKilledBy { Player, DeadZone }

    /// <summary>
    /// A pooled enemy. Its turn spawns it and calls Restart; from then it counts in
    /// LevelManager.aliveEnemy until it dies. A "PlayerBullet" hit costs the bullet's power and
    /// explodes the bullet; a "DeadZone" removes it. A kill by the player scores; every death
    /// despawns it and tells its turn.
    /// </summary>
    public class BaseEnemy : MonoBehaviour
    {
        public int currentHP, maxHP, index;
        public string ID = "";
        public bool isRemoved;
        public GameObject dieExplosion;
        internal TurnManager turn;
        /// <summary>The enemy's kind in the level's tallies (its prefab's name).</summary>
        internal string kind;
        splineMove move;

        public splineMove M_SplineMove => move != null ? move : move = GetComponent<splineMove>();

        public virtual void Restart()
        {
            currentHP = maxHP;
            isRemoved = false;
            if (!LevelManager.aliveEnemy.Contains(this)) LevelManager.aliveEnemy.Add(this);
            if (M_SplineMove != null) M_SplineMove.StartMove();
        }

        public virtual void OnTakeDamage(int damage)
        {
            currentHP -= damage;
            if (currentHP <= 0) Die();
        }

        public virtual void Die(EnemyKilledBy type = EnemyKilledBy.Player)
        {
            if (isRemoved) return;
            isRemoved = true;
            LevelManager.aliveEnemy.Remove(this);
            if (type == EnemyKilledBy.Player)
            {
                Fu.SpawnExplosion(dieExplosion, transform.position, Quaternion.identity);
                if (SgkSingleton<LevelManagerCore>.Instance != null) SgkSingleton<LevelManagerCore>.Instance.EnemyKilled(this);
            }
            if (M_SplineMove != null) M_SplineMove.Stop();
            var myTurn = turn;
            turn = null;
            Fu.Despawn("EnemyPool", transform);
            if (myTurn != null) myTurn.EnemyRemoved();
        }

        /// <summary>Sends the enemy along another path from the given waypoint.</summary>
        public void SetPath(PathManager path, int startPoint)
        {
            M_SplineMove.pathContainer = path;
            M_SplineMove.startPoint = startPoint;
            M_SplineMove.StartMove();
        }

        protected virtual void OnTriggerEnter2D(Collider2D c)
        {
            if (c.CompareTag(TagName.PlayerBullet))
            {
                var bullet = c.GetComponent<SgkBullet>();
                if (bullet == null) return;
                OnTakeDamage((int)bullet.power);
                bullet.Explosion();
            }
            else if (c.CompareTag(TagName.DeadZone))
            {
                Die(EnemyKilledBy.DeadZone);
            }
        }
    }
}
