/*
 * An enemy steered from outside through its public methods. They fire animator triggers, change,
 * pause or loop its spline path, toggle its collider and draw order, drop pooled items and kill it
 * for the player. thisTrans is cached in Awake so the drop methods can spawn items at the current
 * position.
 */
using ZenveZa;
using PathologicalGames;
using UnityEngine;

public class DragonFly : BaseEnemy1943
{
    /// <summary>
    /// It is never reset here, so LoopPath changes the path only on its first call in this
    /// instance's life.
    /// </summary>
    private int check;
    public Animator anim;
    public PolygonCollider2D box;
    public SpriteRenderer sprite;
    public int SoSao = 2;
    public GameObject[] TypeStar;
    Transform thisTrans;
    void Awake()
    {
        thisTrans = transform;
    }
    public void SetAnim(string _anim)
    {
        anim.SetTrigger(_anim);
    }
    public void SetSpeed(float speed)
    {
        M_SplineMove.ChangeSpeed(speed);
    }
    public void SetAnimSubMain(string _anim)
    {
        anim.SetTrigger(_anim);
    }
    public void ShowBox()
    {
        box.enabled = true;
    }
    public void HideBox()
    {
        box.enabled = false;
    }
    /// <summary>
    /// This is the inactive look: the collider is off and the sprite draws at order 9. SetBoxLayer
    /// raises the sprite to order 15, turns the collider on and tags the object "Enemy".
    /// </summary>
    public void SetStartBoxLayer()
    {
        if (box != null)
        {
            box.enabled = false;
        }
        if (sprite != null)
        {
            sprite.sortingOrder = 9;
        }
    }
    public void SetBoxLayer()
    {
        if (box != null)
        {
            box.enabled = true;
        }
        if (sprite != null)
        {
            sprite.sortingOrder = 15;
            this.gameObject.tag = "Enemy";
        }
    }
    public void DropStar(GameObject Star)
    {
        for (int i = 0; i < SoSao; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
        }
    }
    public void DropRandomStar()
    {
        // Each of the SoSao spawns picks its own random prefab from TypeStar. For example, SoSao =
        // 2 can drop two different items.
        for (int i = 1; i <= SoSao; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(TypeStar[Random.Range(0, TypeStar.Length)], thisTrans.position, Quaternion.identity);
        }
    }
    public void SetMiniBossDie(GameObject MiniBossDie)
    {
        if (MiniBossDie != null)
        {
            // The death object spawns in the EnemyPool 0.64 units to the right of this enemy, and
            // only when one is passed in.
            PoolManager.Pools["EnemyPool"].Spawn(MiniBossDie, transform.position + new Vector3(0.64f, 0), Quaternion.identity);
        }
    }
    public void TimePause(float timer)
    {
        M_SplineMove.Pause(timer);
    }
    public void DieEnemy()
    {
        Die(EnemyKilledBy.Player);
    }
    public void DropItem(GameObject Item)
    {
        PoolManager.Pools["ItemPool"].Spawn(Item, thisTrans.position, Quaternion.identity);
    }
    public void EnemyBombTakeDame()
    {
        // Raises the shared TakeDameAllEnemy event. The effect on other enemies depends on its
        // listeners.
        GameEffect.TakeDameAllEnemy.Invoke();
    }
    public void EnemyBomShoot(UbhShotCtrl ubhShotCtrl)
    {
        ubhShotCtrl.StartShotRoutine();
    }
    public void LoopPath(SWS.BezierPathManager path)
    {
        if (check == 0)
        {
            SetPath(path, 0);
            // After the path is switched, the spline mover repeats it as a closed loop.
            M_SplineMove.loopType = SWS.splineMove.LoopType.loop;
            M_SplineMove.closeLoop = true;
            check++;
        }
    }
}
