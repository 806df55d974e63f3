/*
 * A turret that follows a BattleShip body: every frame it sits at offsetToBody in the body's local
 * space, and it can slowly turn toward the player. Restart lists it in the body's allGun and
 * starts its shots. Die removes it from that list, can leave a fire effect, and asks the body to
 * CheckDie.
 */
using PathologicalGames;
using UnityEngine;
using ZenveZa;
using Elite.Data;

public class GunShip : BaseEnemy1943
{
    [HideInInspector]
    public BattleShip battleshipBody;
    [HideInInspector]
    public Vector2 offsetToBody;
    public Transform chayPrefab;
    public bool LookAtPlayer = true;
    public int goc;
    public UbhShotCtrl _shotCtrl;
    protected Transform thisTrans;
    private float turn = 2.5f;

    [SerializeField]
    private int soSao = 2;

    private void Start()
    {
        thisTrans = transform;

        if (LookAtPlayer)
        {
            InvokeRepeating("CheckPlayer", 1, 0.03f);
        }
    }

    private void Update()
    {
        thisTrans.position = battleshipBody.transform.TransformPoint(offsetToBody);
    }

    private void CheckPlayer()
    {
        Quaternion targetRotation = Quaternion.LookRotation(QuickAccess.Player.transform.position - thisTrans.position, Vector3.forward);
        targetRotation.x = 0.0f;
        targetRotation.y = 0.0f;
        thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, targetRotation, Time.deltaTime * turn);
    }

    public override void Restart()
    {
        base.Restart();
        // goc is used as degrees around z, so every restart resets the turret's facing.
        transform.rotation = Quaternion.AngleAxis(goc, Vector3.forward);
        if (_shotCtrl != null)
        {
            _shotCtrl.StartShotRoutine();
        }
        battleshipBody.allGun.Add(this);
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        base.Die(type);

        // Removed before CheckDie so the body sees the reduced count; when this is the last gun,
        // allGun.Count reaches 0 there.
        battleshipBody.allGun.Remove(this);

        if (chayPrefab != null)
        {
            battleshipBody.HienChay(index, offsetToBody, chayPrefab);
        }
        battleshipBody.CheckDie();
    }

    #region Drop Sao

    public void DropStar(GameObject Star)
    {
        // Spawns soSao stars (2 by default), all at the turret's current position.
        for (int i = 1; i <= soSao; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
        }
    }
    #endregion

    public void DieGunShip() //For animator
    {
        Die(EnemyKilledBy.Player);
    }
}
