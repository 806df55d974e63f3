using ZenveZa;
using UnityEngine;

/// <summary>
/// The F38's wingman weapon: the in-game booster (GameplayUI.CallBackWingMan) brings its guns out
/// for the weapon item's time.
/// </summary>
public class WingmanBooster : MonoBehaviour
{
    public GameObject guns;

    void Start()
    {
        SgkSingleton<GameplayUI>.Instance.CallBackWingMan += () =>
        {
            guns.SetActive(true);
            this.Delay(QuickAccess.Player.State.itemActiveTime, () => guns.SetActive(false));
        };
    }
}
