/*
 * The hit box for an isTauNgam BattleShip. The box collider is enabled only when the ship raises
 * DieAllGun; after that, player bullets that hit it damage the ship by their power and explode.
 * SetActionTroiLen triggers the troilen animation and re-shows the ship's turrets 1.6 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenveZa;
using Sirenix.OdinInspector;

public class TauNgam : MonoBehaviour
{
    public Animator anim;

    public BoxCollider2D box;

    public BattleShip battleShip;

    private void OnDisable()
    {
        box.enabled = false;
    }

    void Start()
    {
        // The subscription made here is removed in OnDestroy, so battleShip must still be assigned
        // then.
        battleShip.DieAllGun += CheckDieAllGun ;
    }

    private void OnDestroy()
    {
        battleShip.DieAllGun -= CheckDieAllGun;
    }

  

    public void SetActionTroiLen()
    {
        anim.SetTrigger("troilen");
        StartCoroutine(WaitShowGunShip());
    }

    

    IEnumerator WaitShowGunShip()
    {
        yield return new WaitForSeconds(1.6f);
        for (int i = 0; i < battleShip.allGun.Count; i++)
        {
            battleShip.allGun[i].gameObject.SetActive(true);
        }
    }

    public void StopPatch()
    {
        battleShip.M_SplineMove.Stop();
    }

    public void CheckDieAllGun()
    {
        box.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        switch (coll.tag)
        {
            case TagName.PlayerBullet:
                SgkBullet bullet = coll.GetComponent<SgkBullet>();
                // power is cast to int, dropping any fraction, so a power of 12.9 deals 12.
                battleShip.OnTakeDamage((int)bullet.power);
                bullet.Explosion();
                break;
        }
    }
}
