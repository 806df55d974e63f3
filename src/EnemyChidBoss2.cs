/*
 * After each enable and a 0.2s wait, the enemy flies toward a random point on y = 9, with x
 * between -3.7 and 3.7. After about 3s it keeps turning toward the player and plays "Turn" once.
 * LookAt2D eases the facing toward a target and sets the rigidbody's velocity along that facing,
 * so the path curves instead of snapping.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyChidBoss2 : BaseEnemy1943
{
    public float speed;
    Vector2 newPosition;
    bool loop;
    Rigidbody2D rig;
    bool headingToPoint = true;
    bool checkAnim = true;
    public int SoSao = 2;
    void Start()
    {
        thisTrans = transform;
        rig = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        // All phase flags and the target are reset on every enable, so a reused object restarts
        // the whole sequence.
        headingToPoint = true;
        loop = false;
        checkAnim = true;
        newPosition = new Vector2(Random.Range(-3.7f, 3.7f), 9);
        StartCoroutine(Wait());
    }
    const string SetAnim = "Turn";
    public Animator anim;
    float temp;
    void Update()
    {

        if (loop)
        {
            if (headingToPoint)
            {
                LookAt2D(newPosition);
                MoveFollowPlayer();
            }
            else
            {
                // Velocity still follows the facing here, so the enemy flies at the player while
                // it turns.
                LookAt2D(QuickAccess.Player.transform.position);
                if (checkAnim)
                {
                    // checkAnim limits this to one Play call per enable.
                    anim.Play(SetAnim);
                    checkAnim = false;
                }
            }
        }
    }
    public void StopPath()
    {
        M_SplineMove.Pause(0f);
    }

    Transform thisTrans;
    /// <summary>
    /// Called every frame while headingToPoint is true, so it queues a new 3s delay each frame; the first
    /// one to fire ends the phase.
    /// </summary>
    void MoveFollowPlayer()
    {
        this.Delay(3, () =>
        {
            headingToPoint = false;
        });
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.2f);
        loop = true;
    }
    float distanceX;
    float distanceY;
    float angle;
    Quaternion endRotation;
    float rotateSpeed = 5;
    void LookAt2D(Vector2 lookAtPosition)
    {
        distanceX = lookAtPosition.x - thisTrans.position.x;
        distanceY = lookAtPosition.y - thisTrans.position.y;
        // Atan2(dx, dy) measures the angle from +y toward +x, and applying it about the back axis
        // turns clockwise, so up points at the target. For example, a target straight to the right
        // gives 90, and up becomes (1,0).
        angle = Mathf.Atan2(distanceX, distanceY) * Mathf.Rad2Deg;
        endRotation = Quaternion.AngleAxis(angle, Vector3.back);
        // t = deltaTime * 5 covers about 8% of the remaining angle per frame at 60 fps.
        thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, endRotation, Time.deltaTime * rotateSpeed);
        rig.velocity = thisTrans.up * speed;
    }
    public void DropStar(GameObject Star)
    {
        // Spawns SoSao copies, counting from 1 to SoSao inclusive.
        for (int i = 1; i <= SoSao; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
        }
    }

}
