/*
 * Acts as a ship body that tracks its GunShip turrets in allGun; each turret adds itself on
 * Restart and calls CheckDie when it dies. When allGun empties, a ship that is both IsBoss and
 * DieWhenAllGunDie stops its spline, releases on-screen bullets, plays staged explosions and dies
 * after DieDelay. An isTauNgam ship raises DieAllGun instead. Fire effects spawned through
 * HienChay are kept in listChay and despawned on Die.
 */
using Elite.Data;
using PathologicalGames;
using ZenveZa;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleShip : BaseBoss1943
{
    public Transform[] point;
    [HideInInspector]
    public List<GunShip> allGun;
    public Action DieAllGun;
    public GameObject Warning;
    public bool DieWhenAllGunDie;
    public bool VoHanMau;
    public bool IsBoss;
    public float DieDelay = 2;

    private List<Transform> listChay;
    protected Transform thisTrans;

    [Header("Danh Cho Enemy Tau Ngam")]
    [SerializeField]
    private bool isTauNgam;

    private void OnEnable()
    {
        StartCoroutine(WaitWarning());
    }

    private IEnumerator WaitWarning()
    {
        // GunShip adds itself to allGun in Restart, so waiting to the end of the frame can let
        // turrets spawned after this body be listed before this loop hides them.
        yield return new WaitForEndOfFrame();  
        if (isTauNgam)
        {
            for (int i = 0; i < allGun.Count; i++)
            {
                allGun[i].gameObject.SetActive(false);
            }
        }
       
        if (IsBoss)
        {
            PoolManager.Pools["ItemPool"].Spawn(Warning, new Vector2(0, 4), Quaternion.identity);
            SoundBase._instance.PlayOne(SoundBase._instance.WarningBossShip, 1);
        }
    }

    private void Start()
    {
        thisTrans = transform;
    }

    void Update()
    {
        // Each frame with no guns left hands Delay a 2 second wait and a step that moves the body
        // down by 2 × deltaTime units.
        if (DieWhenAllGunDie && allGun.Count <= 0)
        {
            this.Delay(2, () =>
            {
                thisTrans.Translate(Vector2.down * 2 * Time.deltaTime);
            });
        }
    }

    public override void Restart()
    {
        // listChay exists only after the first Restart, and it is cleared on later ones. HienChay
        // and Die both use it, so Restart must run first.
        if (listChay == null)
        {
            listChay = new List<Transform>();
        }
        else
        {
            listChay.Clear();
        }

        base.Restart();

        if (VoHanMau)
        {
            currentHP = int.MaxValue;
        }
    }

    public void DieBattleShip()
    {
        Die(EnemyKilledBy.DeadZone);
    }

    #region Hien chay lam no
    public void HienChay(int index, Vector2 offsetToBody, Transform chayPrefab)
    {
        // offsetToBody is added in world space without rotation. Parenting the effect to the body
        // makes it move with the ship, and recording it lets Die despawn it.
        listChay.Add(PoolManager.Pools["ExplosionPool"].Spawn(chayPrefab, thisTrans.position + (Vector3)offsetToBody, thisTrans.rotation, thisTrans));
    }

    #endregion

    #region CheckDie
    public virtual void CheckDie()
    {
        // Boss path: stops the spline, clears on-screen bullets, counts quests in scenes whose
        // name contains "Level" and in "Boss", then dies after DieDelay.
        if (DieWhenAllGunDie && allGun.Count <= 0 && IsBoss == true)
        {
            M_SplineMove.Stop();
        
            // Walks from the end so that removals from onScreenBulletList during release cannot
            // shift entries that have not been visited yet.
            for (int i = SgkBullet.onScreenBulletList.Count - 1; i >= 0; i--)
            {
                UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(SgkBullet.onScreenBulletList[i].GetComponent<UbhBullet>(), false);
            }

            if (SceneManager.GetActiveScene().name.Contains("Level") || SceneManager.GetActiveScene().name == "Boss")
            {
                DailyQuestHandler.Instance.PlusQuest(1, DailyQuestType.DestroyBosses);
                AchievementHandler.Instance.PlusAchievement(AchievementType.DestroyBosses, 1);
            }
            StartCoroutine(AnimationUI());
            this.Delay(DieDelay, () => Die(EnemyKilledBy.Player));
        }
        // Checked separately from the boss branch. DieAllGun is invoked directly, so it needs a
        // subscriber, such as the one TauNgam.Start adds.
        if (isTauNgam == true && allGun.Count <= 0)
        {
            DieAllGun();
        }
    }
    /// <summary>
    /// Explosions fire at point[0], point[1] and point[2] at 0, 0.3 and 0.8 seconds, so point needs
    /// at least three entries.
    /// </summary>
    IEnumerator AnimationUI()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.ExploseBoss, 0.15f);
        PoolManager.Pools["ExplosionPool"].Spawn(dieExplosion, point[0].position, Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        PoolManager.Pools["ExplosionPool"].Spawn(dieExplosion, point[1].position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        SoundBase._instance.PlayOne(SoundBase._instance.ExploseBoss, 0.3f);
        PoolManager.Pools["ExplosionPool"].Spawn(dieExplosion, point[2].position, Quaternion.identity);
    }
    #endregion

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        foreach (Transform chay in listChay)
        {
            // Only effects that are still spawned go back to the pool, so one already despawned is
            // skipped.
            if (PoolManager.Pools["ExplosionPool"].IsSpawned(chay))
            {
                PoolManager.Pools["ExplosionPool"].Despawn(chay, Const.ExplosionPoolTransform);
            }
        }
        base.Die(type);
    }
}
