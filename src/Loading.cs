/*
 * Picks the scene to load when this loading screen starts. It checks the flags in order:
 * locked-aircraft choice, boss, endless, and otherwise "Level" plus openLevel.
 */
using Elite.Data;
using UnityEngine;

public class Loading : MonoBehaviour
{
	public bl_SceneLoader bl;

	private void Start()
	{
		if (PersistentSingleton<GameStatistic>.Instance.isChoosingLockingAirCraft)
		{
			bl.LoadLevel("Choithu");
		}
		else if (ShowPopUpChoose.isFightBoss)
		{
			bl.LoadLevel("Boss");
		}
		else if (ShowPopUpChoose.isFightEndLess)
		{
			// The endless flag is cleared when used, so the next load goes to one of the other
			// scenes.
			ShowPopUpChoose.isFightEndLess = false;
			bl.LoadLevel("EndLess");
		}
		else
		{
			bl.LoadLevel("Level" + ShowPopUpChoose.openLevel);
			// Records the level as opened for its mode: 0 is normal, 1 is hard, and any other
			// value is crazy.
			if (ShowPopUpChoose.modePlay == 0)
			{
				ClientDataCache.OpenLevelNormal = ShowPopUpChoose.openLevel;
			}
			else if (ShowPopUpChoose.modePlay == 1)
			{
				ClientDataCache.OpenLevelHard = ShowPopUpChoose.openLevel;
			}
			else
			{
				ClientDataCache.OpenLevelCrazy = ShowPopUpChoose.openLevel;
			}
		}
	}
}
