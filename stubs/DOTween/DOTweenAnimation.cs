// Stand-in for DOTween Pro's DOTweenAnimation component: DOPlayBackwards plays backwards the
// tweens of its GameObject and Transform. No tween is set up from an inspector here.
namespace DG.Tweening
{
    public class DOTweenAnimation : UnityEngine.MonoBehaviour
    {
        public void DOPlayBackwards()
        {
            foreach (var t in DOTween.Of(gameObject)) t.PlayBackwards();
            foreach (var t in DOTween.Of(transform)) t.PlayBackwards();
        }
    }
}
