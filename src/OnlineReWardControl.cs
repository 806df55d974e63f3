/*
 * Counts unscaled play time for online rewards and resets the daily reward state when a new day
 * starts. Awake compares the saved last-play date with today. Start loads the saved time, Update
 * adds to it until it passes two hours, and pausing or quitting writes it back.
 */
using System;
using UnityEngine;

public class OnlineReWardControl : PersistentSingleton<OnlineReWardControl>
{
	public float totalTime;

	private DateTime LastDateTimeInGame;

	public bool isNewDay;

	protected override void Awake()
	{
		base.Awake();
		SetupOnlineRewardControl();
	}

	private void SetupOnlineRewardControl()
	{
		if (ConvertPlayerPrefToSaveGame.HasKey("LastDateTimeInGame"))
		{
			// Without a saved date the field stays at DateTime's default, which never matches
			// today or yesterday, so the reset branch runs.
			LastDateTimeInGame = DateTime.Parse(ClientDataCache.LastDateTimeInGame);
		}
		DateTime now = DateTime.Now;
		// Whole dates are compared, so the same day of another month is another day.
		if (now.AddDays(-1.0).Date == LastDateTimeInGame.Date)
		{
			ChangeDay();
			isNewDay = true;
			for (int i = 0; i < 4; i++)
			{
				ClientDataCache.SetClaimX(i, 0);
			}
			ClientDataCache.OnlineReward = 0f;
			// Both reset paths clear the claims and time and restore three boss fights; only the
			// yesterday path also clears the auto-open flag.
			ClientDataCache.NumberFightBoss = 3;
			if (ClientDataCache.AutoOpenOnlineReward != 0)
			{
				ClientDataCache.AutoOpenOnlineReward = 0;
			}
		}
		else if (now.Date == LastDateTimeInGame.Date)
		{
			isNewDay = false;
		}
		else
		{
			ChangeDay();
			isNewDay = true;
			for (int j = 0; j < 4; j++)
			{
				ClientDataCache.SetClaimX(j, 0);
			}
			ClientDataCache.OnlineReward = 0f;
			ClientDataCache.NumberFightBoss = 3;
		}
	}

	private void Start()
	{
		totalTime = ClientDataCache.OnlineReward;
	}

	private void Update()
	{
		// Counting stops once the total passes 7200 seconds (two hours), just over the limit that
		// OnlineReward checks.
		if (totalTime <= 7200f)
		{
			totalTime += Time.unscaledDeltaTime;
		}
	}

	private void ChangeDay()
	{
		LastDateTimeInGame = DateTime.Now;
		ClientDataCache.LastDateTimeInGame = LastDateTimeInGame.ToLongDateString();
	}

	private void Save()
	{
		ClientDataCache.OnlineReward = totalTime;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Save();
		}
	}

	private void OnApplicationQuit()
	{
		Save();
	}
}
