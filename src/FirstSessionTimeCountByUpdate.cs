/*
 * Measures how long the very first session lasts and keeps it in ClientDataCache.FirstSessionTime.
 * A session counts as first only when neither the "FirstSessionTime" key nor the named save
 * exists; then a coroutine rewrites elapsed unscaled time every second. Quitting a first session,
 * or starting a later one with the key present, stores 9999 as a marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirstSessionTimeCountByUpdate : PersistentSingleton<FirstSessionTimeCountByUpdate>
{
	private float timer;
	private bool isFocus = false;
	private bool isFirstSession = true;
    // Use this for initialization
    void Start()
	{
		bool hasKey = ConvertPlayerPrefToSaveGame.HasKey ("FirstSessionTime");
		if( (hasKey == true) || (BayatGames.SaveGamePro.SaveGame.Exists ("F38 - Lighting") == true) ) {
			if (hasKey == true && ClientDataCache.FirstSessionTime != 9999f) {
				ClientDataCache.FirstSessionTime = 9999f;
			}
			isFirstSession = false;
		} else {
			timer = Time.unscaledTime;
			isFirstSession = true;
			StartCoroutine (CoroutineSave());
		}
	}

	IEnumerator CoroutineSave ()
	{
		while (true) {
			yield return new WaitForSeconds (1);
			// Measured from the unscaledTime captured in Start, so the stored value lags the true
			// time by at most one second.
			ClientDataCache.FirstSessionTime = Time.unscaledTime - timer;
		}
	}

	void OnApplicationQuit ()
	{
		if (isFirstSession == true) {
			ClientDataCache.FirstSessionTime = 9999f;
		}
	}
}
