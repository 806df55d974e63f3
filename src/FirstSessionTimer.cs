/*
 * Accumulates first-session time across pauses in ClientDataCache.FirstSessionTime. offset sums
 * foreground spans: pausing or quitting adds time since firstTimer and stores the total, and
 * regaining focus resets firstTimer. Example: pause at 40 s after start 10 s stores 30; focus at
 * 100 s, quit at 130 s stores 60.
 */
using UnityEngine;

public class FirstSessionTimer : PersistentSingleton<FirstSessionTimer> {
    private float firstTimer;
    private float lastTimer;
    private float offset;
    bool isFocus = false;
	private bool isFirstSession = true;
    // Use this for initialization
    void Start()
	{
		bool hasKey = ConvertPlayerPrefToSaveGame.HasKey ("FirstSessionTime");
		if( (hasKey == true) || (BayatGames.SaveGamePro.SaveGame.Exists ("Medal") == true) ) {
			isFirstSession = false;
		} else {
			firstTimer = Time.realtimeSinceStartup;
			offset = 0;
			isFirstSession = true;
		}
    }

    void OnApplicationQuit ()
    {
		if (isFirstSession) {
			lastTimer = Time.realtimeSinceStartup;
			offset += lastTimer - firstTimer;
			ClientDataCache.FirstSessionTime = offset;
		}
    }

	void OnApplicationPause (bool pause)
	{
		if (pause && isFirstSession) {
			lastTimer = Time.realtimeSinceStartup;
			offset += lastTimer - firstTimer;
			ClientDataCache.FirstSessionTime = offset;
			// Moving the mark to the pause moment keeps a later quit without a focus event from
			// counting the same span twice.
			firstTimer = lastTimer;
		}
	}

	void OnApplicationFocus (bool focus)
	{
		if (focus && isFirstSession) {
			firstTimer = Time.realtimeSinceStartup;
		}
	}
}
