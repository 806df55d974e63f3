/*
 * An enemy with three chase modes. Each is started by a call that pauses its spline path and
 * subscribes a per-frame update, which stops once the enemy is removed, has no HP left or goes
 * inactive. EnemyFollowPlayer steers toward the player with angular velocity. JetPlaneFollowPlayer
 * does the same for about 1.6s, then turns to fly right. EnemyPlaneSon re-aims at the player at
 * most every timeCur seconds and flies along its facing. rb and anim are read in Start, so these
 * calls rely on Start having run. An enemy with ID "EnemyJetPlane" also dies 7s after each enable.
 */
using ZenveZa;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UniRx;
using System;

public class EnemyDragonFL : BaseEnemy1943
{
    public float speed = 5f;
    public float rotatingSpeed = 300f;
    Rigidbody2D rb;
    Animator anim;
    float phaseTimer;
    private const string State1 = "State1";
    private const string State2 = "State2";
    public int SoSao = 2;
    Transform thisTrans;
    Vector2 point2Target1;
    float value1;
    float value2;
    Vector2 point2Target2;
    Vector3 lastDirection;
    float timer;
    private string JetPlane = "EnemyJetPlane";
    /// <summary>
    /// One WaitForSeconds instance is shared by every TranformUp run, so no new one is allocated
    /// per frame.
    /// </summary>
    WaitForSeconds tempWait = new WaitForSeconds(1.6f);
    bool checkfollowJet= true;
    /// <summary>
    /// This is the minimum gap between EnemyPlaneSon re-aims. 0.04s allows at most 25 re-aims per
    /// second.
    /// </summary>
    float timeCur = 0.04f;
    void Awake()
    {
        thisTrans = transform;

    }
    /// <summary>
    /// checkfollowJet and phaseTimer are reset per spawn because instances are pooled. Jet planes also
    /// die on their own 7s after enable.
    /// </summary>
    void OnEnable()
    {
        checkfollowJet = true;
        phaseTimer = 0;
        if (ID == JetPlane)
        {
            // Deactivating the object stops its coroutines, so the 7s timer starts again from zero
            // on each spawn.
            StartCoroutine("WaitDieEnemy");
        }

    }
    IEnumerator WaitDieEnemy()
    {
        yield return new WaitForSeconds(7f);
        Die(EnemyKilledBy.Player);
    }
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }
    public void EnemyFollowPlayer()
    {
        M_SplineMove.Pause();
        Observable.EveryUpdate()
               .TakeWhile(x => isRemoved == false && currentHP > 0 && gameObject.activeInHierarchy == true)
               .Subscribe(x => {
                   if (QuickAccess.Player.transform != null)
                   {
                       point2Target1 = thisTrans.position - QuickAccess.Player.transform.position;
                       point2Target1.Normalize();
                       // The cross product gives the signed turn. For example, with the player to
                       // the right, the away vector is (-1,0), and a facing of right = (0,1) gives
                       // z = -1, a clockwise turn toward the player.
                       value1 = Vector3.Cross(point2Target1, thisTrans.right).z;
                       rb.angularVelocity = rotatingSpeed * value1;
                       rb.velocity = thisTrans.right * speed;
                   }
               }).AddTo(this);
    }
    public void SetAnimFL(string _anim)
    {
        anim.SetTrigger(_anim);
    }
    public void JetPlaneFollowPlayer()
    {
        M_SplineMove.Pause();
        Observable.EveryUpdate()
               .TakeWhile(x => isRemoved == false && currentHP > 0 && gameObject.activeInHierarchy == true)
               .Subscribe(x =>
               {
                   if (QuickAccess.Player.transform != null)
                   {
                       if (checkfollowJet)
                       {
                           point2Target2 = thisTrans.position - QuickAccess.Player.transform.position;
                           point2Target2.Normalize();
                           value2 = Vector3.Cross(point2Target2, thisTrans.right).z;
                           rb.angularVelocity = rotatingSpeed * value2;
                           rb.velocity = thisTrans.right * speed;
                           // A new TranformUp starts on each frame of this phase. The first one to
                           // finish its 1.6s wait clears checkfollowJet, and from then on the
                           // subscription calls FollowUp.
                           StartCoroutine(TranformUp());
                       }
                       else
                       {
                           FollowUp();
                       }
                   }
               }).AddTo(this);
    }
    void FollowUp()
    {
        lastDirection = Vector2.right;
        // Zeroing x and y keeps only the z and w parts, so the target rotation twists about the z
        // axis only.
        Quaternion toRotation = Quaternion.LookRotation(lastDirection, Vector3.forward);
        toRotation.x = 0f;
        toRotation.y = 0f;
        // Slerp clamps t to 1, and 200 * deltaTime passes 1 at any frame time over 5ms, so the
        // rotation in effect snaps to the target.
        thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, toRotation, 200 * Time.deltaTime);
        rb.velocity = thisTrans.right* speed;
        // Calling Play each frame keeps the animator in State2 for the rest of this mode.
        anim.Play(State2);
    }
    IEnumerator TranformUp()
    {
        // phaseTimer only grows by one frame's delta per started coroutine, so State1 plays after about
        // 1.2s of accumulated frames.
        phaseTimer += Time.deltaTime;
        // Once phaseTimer reaches 1.2s, every further TranformUp run plays State1 again.
        if (phaseTimer >= 1.2f)
        {
            anim.Play(State1);
        }
        yield return tempWait;
        checkfollowJet = false;
    }
    public void EnemyPlaneSon()
    {
        M_SplineMove.Pause();
        Observable.EveryUpdate()
               .TakeWhile(x => isRemoved == false && currentHP > 0 && gameObject.activeInHierarchy == true)
               .Subscribe(x =>
               {
                   // timer holds the next allowed update time. For example, an update at 10.00s
                   // sets it to 10.04s, and frames before that are skipped while the last velocity
                   // stays.
                   if (QuickAccess.Player.transform != null && Time.time > timer)
                   {
                       timer = Time.time + timeCur;
                       Quaternion toRotation = Quaternion.LookRotation(QuickAccess.Player.transform.position
                          - thisTrans.position, Vector3.forward);
                       toRotation.x = 0f;
                       toRotation.y = 0f;
                       // At 60 fps, t is about 0.28, so each re-aim covers roughly a quarter of
                       // the remaining angle.
                       thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, toRotation, 16.666666f * Time.deltaTime);
                       // The enemy moves along its negative up axis at the speed field.
                       rb.velocity = thisTrans.up * -speed;
                   }
               }).AddTo(this);
    }
    public void DieEnemy()
    {
        Die(EnemyKilledBy.Player);
    }
    public void StopPath()
    {
        M_SplineMove.Pause(0f);
    }
    public void DropStar(GameObject Star)
    {
        for (int i = 0; i < SoSao; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
        }
    }
}
