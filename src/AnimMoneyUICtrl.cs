using DG.Tweening;
using UnityEngine;

/// <summary>
/// A pooled star or gem icon that flies to the wallet counter, pulses it and goes back to the pool.
/// </summary>
public class AnimMoneyUICtrl : MonoBehaviour
{
    public bool isGem;
    public float duration = 0.6f;

    public void RunAnim()
    {
        var pool = PoolSpawnMoney.Instance;
        var target = isGem ? pool.gemTransformUI : pool.starTransformUI;
        transform.DOMove(target.position, duration).SetUpdate(true).OnComplete(() =>
        {
            if (isGem)
            {
                pool.ScaleGemUI();
            }
            else
            {
                pool.ScaleStarUI();
            }
            pool.DespawnUI(transform);
        });
    }
}
