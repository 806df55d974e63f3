/*
 * Runs the free-spin cooldown for the lucky wheel. After the base class's date setup,
 * InitializeTimer rebuilds the remaining time from the cooldown start saved in PlayerPrefs and
 * reports through onInitialize. It then ticks UpdateTimer every frame, which advances its own
 * clock and counts the timer down until it raises onCanClaim once. ClaimReward restarts the
 * cooldown and saves its start, and pause and destroy save it again; Reset deletes the saved start
 * and makes a claim available at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MoreMountains.NiceVibrations;
using NiobiumStudios;
using UniRx;
using UnityEngine;
using Sirenix.OdinInspector;
using Players;
using Spine.Unity;

public class TimerLuckyWheelFree : DailyRewardsCore<TimerLuckyWheelFree>
{
	[HideInInspector]
	public DateTime lastRewardTime;
	[HideInInspector]
	public TimeSpan timer;

	public delegate void OnCanClaim();
	public static OnCanClaim onCanClaim;

	public delegate void OnClaimPrize(int index);
	public static OnClaimPrize onClaimPrize;

	bool canClaim = false;

	const string TIMED_REWARDS_TIME = "TimerLuckyWheel";
	/// <summary>
	/// Round-trip date format, so the saved string parses back with ParseExact and InvariantCulture
	/// to the same instant.
	/// </summary>
	const string FMT = "O";

	public float maxTime = 3600f; // 60 minute

	void Start()
	{
		StartCoroutine(InitializeTimer());
	}

	IEnumerator InitializeTimer()
	{
		yield return StartCoroutine(InitializeDate());
		if (isErrorConnect)
		{
			onInitialize.Invoke(true, errorMessage);
		}
		else
		{
			string output = PlayerPrefs.GetString(TIMED_REWARDS_TIME);
			if (!string.IsNullOrEmpty(output))
			{
				lastRewardTime = DateTime.ParseExact(output, FMT, CultureInfo.InvariantCulture);
				// The saved value is the cooldown start, so remaining = start - now + maxTime;
				// e.g. a start 1200 s ago gives -1200 + 3600 = 2400 s left, and a result of zero
				// or less means the cooldown has already run out.
				timer = (lastRewardTime - now).Add(TimeSpan.FromSeconds(maxTime));
			}
			else
				timer = TimeSpan.FromSeconds(maxTime);
			onInitialize.Invoke(false, string.Empty);
		}
		Observable.EveryUpdate().Subscribe(_ => UpdateTimer()).AddTo(this);

	}

	void UpdateTimer()
	{
		if (!isInitialized)
			return;
		// The clock advances by unscaled time, so a paused or slowed time scale does not stretch
		// the cooldown.
		now = now.AddSeconds(Time.unscaledDeltaTime);
		if (!canClaim)
		{
			timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
			if (timer.TotalSeconds <= 0)
			{
				canClaim = true;
				if (onCanClaim != null)
					onCanClaim();
			}
		}
	}

	void OnDestroy()
	{
		// Converts the remaining time back to the cooldown start, now + (timer - maxTime), the
		// inverse of the load step.
		PlayerPrefs.SetString(TIMED_REWARDS_TIME, now.Add(timer - TimeSpan.FromSeconds(maxTime)).ToString(FMT));
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			PlayerPrefs.SetString(TIMED_REWARDS_TIME, now.Add(timer - TimeSpan.FromSeconds(maxTime)).ToString(FMT));
		}
	}

	public void ClaimReward(int rewardIdx)
	{
		// With timer back at maxTime, this save (and the next on pause or destroy) stores the
		// current moment as the cooldown start.
		timer = TimeSpan.FromSeconds(maxTime);
		PlayerPrefs.SetString(TIMED_REWARDS_TIME, now.Add(timer - TimeSpan.FromSeconds(maxTime)).ToString(FMT));
		canClaim = false;
		if (onClaimPrize != null)
			onClaimPrize(rewardIdx);
	}

	public void Reset()
	{
		PlayerPrefs.DeleteKey(TIMED_REWARDS_TIME);
		canClaim = true;
		timer = TimeSpan.FromSeconds(0f);
		if (onCanClaim != null)
			onCanClaim();
	}

	public void CanClaimTimed()
	{
		canClaim = true;
	}

	public void ResetCoolDown()
	{
		canClaim = false;
	}
	public bool GetClaim()
	{
		return canClaim;
	}
}
