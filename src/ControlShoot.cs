/*
 * Turns the linked shot controller on when Shoot is called and off when this object is disabled.
 * Both steps are skipped if no controller is assigned.
 */
using UnityEngine;
using ZenveZa;

public class ControlShoot : MonoBehaviour
{
    public UbhShotCtrl ubhShotCtrl;


    private void OnDisable()
    {
        if (ubhShotCtrl != null)
        {
            ubhShotCtrl.enabled = false;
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
