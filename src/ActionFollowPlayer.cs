/*
 * Makes the linked DragonFly chase the player. A call pauses its spline path, then every frame,
 * until the enemy is removed, has no HP left or goes inactive, it sets the rigidbody's turn rate
 * and forward speed.
 */
using ZenveZa;
using UnityEngine;
using UniRx;

public class ActionFollowPlayer : MonoBehaviour
{
    public DragonFly dragonFly;
    Vector2 awayFromPlayer;
    float turnFactor;
    public Rigidbody2D rb;
    public float speed = 5f;
    public float rotatingSpeed = 200f;

    public void EnemyFollowPlayer()
    {
        dragonFly.M_SplineMove.Pause();
        Observable.EveryUpdate()
               .TakeWhile(x => dragonFly.isRemoved == false && dragonFly.currentHP > 0 && gameObject.activeInHierarchy == true)

               .Subscribe(x => {
                   if (QuickAccess.Player.transform != null)
                   {
                       // The vector points from the player to this object. Steering against it
                       // turns the heading toward the player.
                       awayFromPlayer = transform.position - QuickAccess.Player.transform.position;
                       awayFromPlayer.Normalize();
                       // The z of the cross product gives the signed turn. For example, away =
                       // (0,1) with the player below, and right = (1,0), give z = -1, so an
                       // angularVelocity of -200 turns clockwise toward the player.
                       turnFactor = Vector3.Cross(awayFromPlayer, transform.right).z;
                       rb.angularVelocity = rotatingSpeed * turnFactor;
                       rb.velocity = transform.right * speed;
                   }
               }).AddTo(this);
    }
}
