/*
 * A scene-change wave. StartWave stops cloud movement, and after 2.5s slides one of two mid clouds
 * from y 30 to y -20 over 3s, hiding it on arrival. 1.3s into the slide, the background switches
 * by typeBgNextWave. At 3s the next wave starts, and cloud movement resumes only if isMoveCloud is
 * set.
 */
using DG.Tweening;
using ZenveZa;
using UnityEngine;

public class WaveChuyenCanhEndLess : WaveManager
{
    /// <summary>
    /// 1 shows BG1. Any other value shows BG2.
    /// </summary>
    [SerializeField]
    int typeBgNextWave = 1;
    [SerializeField]
    bool isMoveCloud;
    [SerializeField]
    bool isChuyenCanhThapLenCao;
    public override void StartWave()
    {
        SgkSingleton<PoolCloud>.Instance.onStop = true;
        this.Delay(2.5f, () =>
        {
            // When set, cloudMid2 slides; otherwise cloudMid1 does.
            if(isChuyenCanhThapLenCao)
            {
                SgkSingleton<PoolCloud>.Instance.cloudMid2.transform.SetPositionY(30);
                SgkSingleton<PoolCloud>.Instance.cloudMid2.SetActive(true);
                SgkSingleton<PoolCloud>.Instance.cloudMid2.transform.DOMoveY(-20, 3).OnComplete(() =>
                {
                    SgkSingleton<PoolCloud>.Instance.cloudMid2.SetActive(false);
                });
            }
            else
            {
                SgkSingleton<PoolCloud>.Instance.cloudMid1.transform.SetPositionY(30);
                SgkSingleton<PoolCloud>.Instance.cloudMid1.SetActive(true);
                SgkSingleton<PoolCloud>.Instance.cloudMid1.transform.DOMoveY(-20, 3).OnComplete(() =>
                {
                    SgkSingleton<PoolCloud>.Instance.cloudMid1.SetActive(false);
                });
            }

            // These delays count from the 2.5s mark. The background switches 3.8s after StartWave,
            // and NextWave runs at 5.5s, when the 3s cloud slide also ends.
            this.Delay(1.3f, () =>
            {
                if (typeBgNextWave == 1)
                {
                    SgkSingleton<Bg>.Instance.BG1.SetActive(true);
                    SgkSingleton<Bg>.Instance.BG2.SetActive(false);
                }
                else
                {
                    SgkSingleton<Bg>.Instance.BG1.SetActive(false);
                    SgkSingleton<Bg>.Instance.BG2.SetActive(true);
                }
            });
            this.Delay(3f, () =>
            {
                SgkSingleton<LevelManagerCore>.Instance.NextWave();
                if(isMoveCloud)
                {
                    SgkSingleton<PoolCloud>.Instance.onStop = false;
                }
                else
                    SgkSingleton<PoolCloud>.Instance.onStop = true; ;
            });
        });
    }
}
