/*
 * Uses a static flag: the first instance to awake hides itself at once. Each later instance shows
 * groupHide, then hides itself one second later.
 */
using UnityEngine;
using DG.Tweening;

public class HideBoxMenu : MonoBehaviour
{
    public GameObject groupHide;
    public static bool flagOpen = false;

    private void Awake()
    {
        if(!flagOpen)
        {
            flagOpen = true;
            gameObject.SetActive(false);
        }
        else
        {
            groupHide.SetActive(true);
            DOVirtual.DelayedCall(1f, () =>
            {
                gameObject.SetActive(false);
            }, true);
        }
    }

}
