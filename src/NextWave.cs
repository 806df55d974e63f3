/*
 * When started, this wave waits timeWait seconds, 2.5 by default, and then tells the level manager
 * to move to the next wave.
 */
using System.Collections;
using System.Collections.Generic;
using ZenveZa;
using UnityEngine;

public class NextWave : WaveManager
{
    [SerializeField] private float timeWait = 2.5f;

    public override void StartWave()
    {
        StartCoroutine("AuToNextWave");
    }

    IEnumerator AuToNextWave()
    {
        yield return new WaitForSeconds(timeWait);
       SgkSingleton<LevelManagerCore>.Instance.NextWave();
    }
}
