using UnityEngine;

/// <summary>The hangar's plane avatar: starts flying under the player's control when shown.</summary>
[RequireComponent(typeof(Animator))]
public class SwitchControlPlane : MonoBehaviour
{
    public void StartControlPlane()
    {
        GetComponent<Animator>().SetTrigger("fly");
    }
}
