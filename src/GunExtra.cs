/*
 * Every second, shows Gun while the player's movement is unlocked and hides it while movement is
 * locked.
 */
using System.Collections;
using System.Collections.Generic;
using ZenveZa;
using UnityEngine;

public class GunExtra : MonoBehaviour
{
    public GameObject Gun;
    private void Start()
    {
        StartCoroutine("CheckGun");
    }

    IEnumerator CheckGun()
    {
        while (true)
        {
            // The first check comes one second after Start, so Gun keeps its scene state until
            // then.
            yield return new WaitForSeconds(1f);
            if(Gun != null)
            {
                Gun.SetActive(!ZenveZa.QuickAccess.Player.Move.LockMove);
            }
        }
        
    }
}
