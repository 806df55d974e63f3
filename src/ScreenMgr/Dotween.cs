/*
 * Animates a BaseScreen by scaling it up to full size over 0.15 seconds on entry and down to zero
 * over 0.1 seconds on exit. When each tween completes, it calls the matching base end hook.
 */
namespace ScreenMgr{
using UnityEngine;


using DG.Tweening;


public class Dotween : BaseScreen {




	public override void OnAnimationIn()
	{

         // SetUpdate(true) makes the tween ignore Time.timeScale, so it still plays while game
         // time is stopped.
         transform.DOScale(Vector3.one, 0.15f).SetUpdate(true).OnComplete(() =>
                          {
                              OnAnimationInEnd();
                          });
          


	}

	public override void OnAnimationOut ()
	{

        transform.DOScale(Vector3.zero, .1f).SetUpdate(true).OnComplete(() =>
                       {
                           OnAnimationOutEnd();
                       });


	}
}
}
