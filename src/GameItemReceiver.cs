/*
 * Declares an empty singleton component with no members of its own.
 */
using BayatGames.SaveGamePro;
using Elite.Data;
using UnityEngine;

public class GameItemReceiver : PersistentSingleton<GameItemReceiver>
{

}
