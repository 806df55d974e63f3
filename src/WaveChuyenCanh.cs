/*
 * A wave that stops PoolCloud, then after three seconds locks player movement and shooting and
 * opens the transition panel in UIManager.
 */
using Elite.Data;
using ZenveZa;
using UnityEngine;

public class WaveChuyenCanh : WaveManager
{
    public override void StartWave()
    {
        SgkSingleton<PoolCloud>.Instance.onStop = true;
        this.Delay(3f, () =>
            {
                QuickAccess.Player.Move.LockMove = true;
                QuickAccess.Player.Attack.LockShot = true;
                SgkSingleton<UIManager>.Instance.ShowChuyenCanh();
        });
    }
}
