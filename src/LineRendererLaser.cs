/*
 * Pulses a line laser: every timeOff seconds it switches the laser off, and unless the player's
 * shots are locked it switches it back on 0.25 seconds later.
 */
using UnityEngine;
using System.Collections;
using TwoDLaserPack;
using ZenveZa;

public class LineRendererLaser : MonoBehaviour
{
    public LineBasedLaser line;
    [SerializeField]
    private float timeOff = 0.5f;

    void Start()
    {
        InvokeRepeating("Off", 0, timeOff);
    }

    private void Off()
    {
        if(QuickAccess.Player.Attack.LockShot)
        {
            line.SetLaserState(false);
        }
        else if (line != null)
        {
            line.SetLaserState(false);

            // Unity cannot start a coroutine on an inactive GameObject, so the switch back on is
            // scheduled only while the object is active.
            if (gameObject.activeSelf)
            {
                StartCoroutine(On());
            }
        }
    }

    IEnumerator On()
    {
        yield return new WaitForSeconds(0.25f);

        line.SetLaserState(true);
    }

}
