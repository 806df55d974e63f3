/*
 * Awake creates the prefab at index of the chosen aircraft at point, then respawns the player's
 * health.
 */
using Elite.Data;
using ZenveZa;
using UnityEngine;

public class SpawnPlayer : MonoBehaviour
{
    public GameObject[] players;
    public Transform point;

    void Awake()
    {

        var t = (int)AirCraftHandler.GetChoosingAirCraftOnGamePlay();
        Instantiate(players[t], point.position, Quaternion.identity);
        QuickAccess.Player.Health.Respawn();
    }
}
