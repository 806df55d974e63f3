/*
 * Scene singleton that spawns and despawns UI reward icons from the PoolManager pool named
 * namePool and gives the star and gem counters a short bounce. SpawnUI copies position and anchors
 * from a template RectTransform, so the pooled icon appears where the template sits. DespawnUI
 * snaps both counters back to unit scale and returns the icon under poolParentT.
 */
using DG.Tweening;
using PathologicalGames;
using ZenveZa;
using UnityEngine;

public class PoolSpawnMoney : SgkSingleton<PoolSpawnMoney>
{
    public Transform parrentRootCanvas;
    public Transform poolParentT;
    public string namePool = "SpawnGemUIAchievement";
    public Transform starTransformUI;
    public Transform gemTransformUI;
    public string nameTargetStar = "TargetStar";

    public string nameTargetGem = "TargetGem";
    /// <summary>
    /// Punch strength of 0.25 on each axis, played over 0.07 seconds with vibrato 10.
    /// </summary>
    private Vector3 vtPunchScaleUI = new Vector3(0.25f, 0.25f, 0.25f);

    public void ScaleStarUI()
    {
        starTransformUI.DOPunchScale(vtPunchScaleUI, 0.07f, 10);
    }

    public void ScaleGemUI()
    {
        gemTransformUI.DOPunchScale(vtPunchScaleUI, 0.07f, 10);
    }

    public void DespawnUI(Transform t)
    {
        // Counters are reset to unit scale so an interrupted punch does not leave them enlarged.
        starTransformUI.localScale = Vector3.one;
        gemTransformUI.localScale = Vector3.one;
        // Only despawns when the pool reports t as currently spawned, so a repeated despawn of the
        // same transform is skipped.
        if (PoolManager.Pools[namePool].IsSpawned(t))
            PoolManager.Pools[namePool].Despawn(t, poolParentT);
    }

    public Transform SpawnUI(Transform objSpawn, Transform parrentStore, RectTransform clone)
    {
        // This overload parents the instance under parrentStore; the spawned prefab must carry a
        // RectTransform for the layout copy below.
        var newT = PoolManager.Pools[namePool].Spawn(objSpawn, parrentStore).GetComponent<RectTransform>();
        newT.localScale = Vector3.one;
        newT.anchoredPosition3D = clone.anchoredPosition3D;
        newT.anchorMax = clone.anchorMax;
        newT.anchorMin = clone.anchorMin;
        return newT;
    }

    public Transform SpawnUI(Transform objSpawn, RectTransform clone)
    {
        var newT = PoolManager.Pools[namePool].Spawn(objSpawn).GetComponent<RectTransform>();
        newT.localScale = Vector3.one;
        newT.anchoredPosition3D = clone.anchoredPosition3D;
        newT.anchorMax = clone.anchorMax;
        newT.anchorMin = clone.anchorMin;
        return newT;
    }
}
