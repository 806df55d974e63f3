/*
 * Shows one aircraft animation object at a time. Start turns on the one for the aircraft shown on
 * the map, then ChangeAnim follows the ChooseAirCraftSuccess event; both write the index to
 * ShowPopUpChoose.curPlayer.
 */
using Elite.Data;
using UnityEngine;

public class ChangeAnimationCharacter : MonoBehaviour
{
    public GameObject[] anim;
    
    void Start()
    {
        int curAircraft = (int)EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraftUnlockedToShowInMap();
        ShowPopUpChoose.curPlayer = curAircraft;
        // The anim array is indexed by the aircraft kind's integer value, so it needs one entry
        // per kind, in enum order.
        anim[curAircraft].SetActive(true);
        AirCraftHandler.ChooseAirCraftSuccess += ChangeAnim;
    }

    private void OnDestroy()
    {
        // Removes the handler so the static event no longer calls this destroyed component.
        AirCraftHandler.ChooseAirCraftSuccess -= ChangeAnim;
    }

    public void ChangeAnim(AirCraftKind kind)
    {
        int curAircraft = (int)kind;
        ShowPopUpChoose.curPlayer = curAircraft;
        for (int i = 0; i < anim.Length; i++)
        {
            anim[i].SetActive(i == curAircraft);
        }
    }
}
