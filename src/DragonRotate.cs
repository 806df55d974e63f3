/*
 * A path-following enemy that switches to a faster flying mode on SetChangeAction. That call plays
 * "fly", adds 2 to its spline speed and shows its trail. Shooting is turned on by Shoot, and both
 * the trail and the shooting are turned off on disable, so a reused instance starts plain.
 */
using UnityEngine;
using PathologicalGames;

public class DragonRotate : BaseEnemy1943
{
    public int SoSao = 1;
    public Animator anim;
    public GameObject trail;
    public UbhShotCtrl ubhShotCtrl;
    Transform thisTrans;


    private void OnDisable()
    {
        if (trail != null)
        {
            trail.SetActive(false);
        }
        if (ubhShotCtrl != null)
        {
            ubhShotCtrl.enabled = false;
        }
    }
    private void Start()
    {
        thisTrans = transform;
    }
    public void SetChangeAction()
    {
        anim.SetTrigger("fly");
        // The increase is relative, so each call adds another 2. For example, speed 3 becomes 5,
        // then 7.
        M_SplineMove.ChangeSpeed(M_SplineMove.speed + 2);
        trail.SetActive(true);
    }
    public void DropStar(GameObject Star)
    {
        // Drops SoSao copies of the given prefab at the current position.
        for (int i = 0; i < SoSao; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
        }
    }
    public void Shoot()
    {
        if (ubhShotCtrl != null)
        {
            ubhShotCtrl.enabled = true;
        }
    }
}
