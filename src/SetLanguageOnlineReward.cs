/*
 * Calls onlineReward.SetDelayEndFame each time this object becomes enabled.
 */
using UnityEngine;

public class SetLanguageOnlineReward : MonoBehaviour
{
    public OnlineReward onlineReward;
    void OnEnable()
    {
        onlineReward.SetDelayEndFame();
    }
}
