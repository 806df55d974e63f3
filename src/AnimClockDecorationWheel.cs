/*
 * Fires the inspector-set events, then eases the target's local Z rotation to 50 degrees, shakes
 * it yoyo-style toward 45 degrees for 20 short loops, and finally turns it to -50 degrees. Each
 * stage starts in the previous stage's completion callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class AnimClockDecorationWheel : MonoBehaviour
{
    public Transform target;
    public UnityEvent events;

    [Sirenix.OdinInspector.Button]
    public void RunAnimation()
    {
        events.Invoke();
        target.DOLocalRotate(new Vector3(0f, 0f, 50f), 0.35f, RotateMode.Fast).SetEase(Ease.InQuad).OnComplete(() =>
        {
            target.DOLocalRotate(new Vector3(0f, 0f, 45f), 0.05f, RotateMode.Fast).SetLoops(20, LoopType.Yoyo).OnComplete(() =>
            {
                target.DOLocalRotate(new Vector3(0f, 0f, -50f), 0.35f, RotateMode.Fast);
            });
        });
    }
}
