/*
 * After each enable, the enemy flies toward a random point on y = 9.5 for about 3s, then acts by
 * ID. "Enemy39" chases the player, playing Right, Left or Fly from its horizontal drift for 2s,
 * then plays State1 until 2.4s, then turns toward the point (0,1) with State2. "FollowPlaneShip"
 * chases the player and picks drift animations only during the first 2s. With any other ID, Update
 * stops changing the velocity and facing after the first phase.
 */
using PathologicalGames;
using ZenveZa;
using UnityEngine;

public class EnemyChildBoss5 : BaseEnemy1943
{
    Vector2 offsetToBody;
    private const string Left = "Left";
    private const string Right = "Right";
    private const string Fly = "Fly";
    private const string State1 = "State1";
    private const string State2 = "State2";
    private const string Enemy39 = "Enemy39";
    private const string FollowPlaneShip = "FollowPlaneShip";
    Vector2 lastPos;
    public float speed;
    Vector2 newPosition;
    Rigidbody2D rig;
    public Animator anim;
    float phaseTimer;
    Transform thisTrans;
    Vector3 lastDirection;
    bool headingToPoint = true;
    void Awake()
    {
        thisTrans = transform;
    }
    void OnEnable()
    {
        headingToPoint = true;
        newPosition = new Vector2(Random.Range(-3.7f, 3.7f), 9.5f);
        // The Rigidbody is looked up on each enable, before the first Update calls LookAt2D, which
        // needs it.
        rig = GetComponent<Rigidbody2D>();
        // phaseTimer is reset here but grows only after the heading phase ends, so the 2s and 2.4s
        // marks count from that point.
        phaseTimer = 0;
    }
    float distanceX;
    float distanceY;
    float angle;
    Quaternion endRotation;
    float rotateSpeed = 5;
    public int SoSao = 2;
    void Update()
    {
        if (headingToPoint)
        {
            LookAt2D(newPosition);
            MoveFollowPlayer();
        }
        else if (ID == Enemy39)
        {
            phaseTimer += Time.deltaTime;
            LookAt2D(QuickAccess.Player.transform.position);


            if (phaseTimer <= 2)
            {

                // The sign of the x change since last frame picks the animation. For example, 1.20
                // to 1.25 plays Right, and no change plays Fly.
                if (thisTrans.position.x - lastPos.x > 0)
                {
                   anim.Play(Right);
                }
                else if (thisTrans.position.x - lastPos.x < 0)
                {
                    anim.Play(Left);

                }
                else
                {
                    anim.Play(Fly);
                }
                lastPos = thisTrans.position;

            }
            else if (phaseTimer > 2 && phaseTimer < 2.4f)
            {
                anim.Play(State1);
            }
            else if (phaseTimer >= 2.4f)
            {
                // Vector2.up is used as a world point here, (0,1), so the enemy turns toward that
                // point and not toward a direction. It is also aimed at the player first in the
                // same frame.
                LookAt2D(Vector2.up);
                anim.Play(State2);

            }

        }
        else if (ID == FollowPlaneShip)
        {
            phaseTimer += Time.deltaTime;
            LookAt2D(QuickAccess.Player.transform.position);


            // After 2s, this branch only keeps steering at the player. The animator stays on the
            // last state played.
            if (phaseTimer <= 2)
            {

                if (thisTrans.position.x - lastPos.x > 0)
                {
                    anim.Play(Right);

                }
                else if (thisTrans.position.x - lastPos.x < 0)
                {
                    anim.Play(Left);

                }
                else
                {
                    anim.Play(Fly);

                }
                lastPos = thisTrans.position;

            }

        }
    }
    public void StopPath()
    {
        M_SplineMove.Pause(0f);
    }
    void MoveFollowPlayer()
    {
        // The flag is cleared by a delayed callback, so Update keeps heading for newPosition until
        // it fires.
        this.Delay(3, () =>
        {
            headingToPoint = false;
        });
    }
    void LookAt2D(Vector2 lookAtPosition)
    {
        distanceX = lookAtPosition.x - thisTrans.position.x;
        distanceY = lookAtPosition.y - thisTrans.position.y;
        angle = Mathf.Atan2(distanceX, distanceY) * Mathf.Rad2Deg;
        endRotation = Quaternion.AngleAxis(angle, Vector3.back);
        // Only the direction eases toward the target. The speed stays at the speed field every
        // frame.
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
