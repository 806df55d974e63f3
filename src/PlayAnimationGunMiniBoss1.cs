/*
 * For the main enemy only, repeatedly fires the "shoot" animator trigger in step with its shot
 * controller. The trigger comes 0.5 s before the controller's start delay, then every first-shot
 * after-delay; with 2 and 1.5, it fires at 1.5 s and then every 1.5 s.
 */
using UnityEngine;

public class PlayAnimationGunMiniBoss1 : MonoBehaviour
{
    public Animator anim;
    public bool isEnemyMain;
    public UbhShotCtrl ubhShotCtrl;

    private void OnEnable()
    {
        if(isEnemyMain)
        {
            InvokeRepeating("Shoot", ubhShotCtrl.m_startOnAwakeDelay - 0.5f, ubhShotCtrl.m_shotList[0].m_afterDelay);
        }
       
    }

    private void OnDisable()
    {
        if(isEnemyMain)
        {
            CancelInvoke("Shoot");
        }
    }

    public void Shoot()
    {
        anim.SetTrigger("shoot");
    }

}
