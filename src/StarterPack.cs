/*
 * Runs a limited-time starter pack offer. On load it restores a 12-hour countdown, picks a
 * weighted random pack at most once per offer cycle based on the saved calendar day, and may open
 * the offer popup. Update counts the timer down on screen and ends the offer at zero. The
 * remaining time is saved on pause or quit as the moment the window started, and InitTime turns it
 * back into time left. A purchase sets persisted flags that hide the offer on later loads.
 */
using System;
using System.Globalization;
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using ZenveZa;
using Squadron1943;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StarterPack : SgkSingleton<StarterPack>
{
	[HideInInspector]
	public bool canClaim;

	private DateTime LastDateTime;

	public GameObject[] Pack;

	private int day;

	private int randomPack;

	private string lastOpen;

	private int checkOpenPopUpStarerPack;

	public GameObject PopUpNotificationPay;

	public int[] probabilityStarterPack;

	public static int numberOpenPopUpStarerPack = 1;

	public int maxTimes = 43200;

	private int totalSecond;

	private string formatUpdateTextTimer = "{0:D2}:{1:D2}:{2:D2}";

	public Button buttonStarterPack;

	public GameObject starterPacks;

	public Text timeStarerPack;

	private int check;

	private TimeSpan timer;

	private DateTime lastRewardTime;

	private DateTime now;

	protected override void Awake()
	{
		base.Awake();
		InitTime();
	}

	private void Start()
	{
		AutoOpenStartPack();
	}

	private void AutoOpenStartPack()
	{
		checkOpenPopUpStarerPack = ClientDataCache.CheckOpenPopUpStarterPack;
		check = ClientDataCache.CheckBuyStarterPack;
		// Once bought, the offer stays hidden.
		if (check == 1)
		{
			starterPacks.SetActive(false);
			canClaim = true;
			return;
		}
		day = ClientDataCache.Day;
		randomPack = ClientDataCache.RandomPack;
		if (ConvertPlayerPrefToSaveGame.HasKey("LastDateTime"))
		{
			LastDateTime = DateTime.Parse(ClientDataCache.LastDateTime);
		}
		DateTime now = DateTime.Now;
		DateTime dateTime = now.AddDays(-1.0);
		// Only the day of the month is compared. A last date of yesterday or an older one starts a
		// new cycle with a re-roll. Today re-uses the stored pack and only restarts the timer if
		// the popup was not opened yet.
		if (dateTime.Day == LastDateTime.Day)
		{
			day = 0;
			RanDomPack();
		}
		else if (now.Day == LastDateTime.Day)
		{
			if (checkOpenPopUpStarerPack == 0)
			{
				RanDomPack();
				ClientDataCache.CheckOpenPopUpStarterPack = 1;
			}
		}
		else
		{
			day = 0;
			RanDomPack();
			ClientDataCache.CheckOpenPopUpStarterPack = 1;
		}
		for (int i = 0; i < Pack.Length; i++)
		{
			Pack[i].SetActive(i == randomPack);
		}
		lastOpen = ClientDataCache.DateTimeOpenStarterPack;
		// The popup auto-opens only when not returning for an upgrade, when the medal count equals
		// neither mode-unlock threshold, and when numberOpenPopUpStarerPack is a multiple of 5.
		if (!ShowPopUpChoose.checkOpenUpgrade && PersistentSingleton<GameUnit>.Instance.MedalNumber != PersistentSingleton<GameStatistic>.Instance.openModeHard && PersistentSingleton<GameUnit>.Instance.MedalNumber != PersistentSingleton<GameStatistic>.Instance.openModeCarzy && numberOpenPopUpStarerPack % 5 == 0)
		{
			starterPacks.SetActive(true);
		}
	}

	private void Update()
	{
		// Unscaled time keeps the countdown running while the game's time scale is changed.
		timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
		if (!canClaim)
		{
			if (timer.TotalSeconds <= 0.0)
			{
				canClaim = true;
				buttonStarterPack.gameObject.SetActive(false);
			}
			else
			{
				// For example, 5h 3m 7s left shows as "05:03:07".
				timeStarerPack.text = string.Format(formatUpdateTextTimer, timer.Hours, timer.Minutes, timer.Seconds);
			}
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Saves now + timer - 12h, which is when the 12-hour window began. With 4h left this
			// stores now minus 8h.
			ClientDataCache.ResetTimeStarterPack = DateTime.Now.Add(timer - TimeSpan.FromSeconds(43200.0)).ToString("O");
		}
		else
		{
		}
	}

	private void OnApplicationQuit()
	{
		ClientDataCache.ResetTimeStarterPack = DateTime.Now.Add(timer - TimeSpan.FromSeconds(43200.0)).ToString("O");
	}

	private void InitTime()
	{
		string resetTimeStarterPack = ClientDataCache.ResetTimeStarterPack;
		now = DateTime.Now;
		if (!string.IsNullOrEmpty(resetTimeStarterPack))
		{
			// Reverses the saved value: with the start 9h ago, the timer is -9h + 12h = 3h left.
			lastRewardTime = DateTime.ParseExact(resetTimeStarterPack, "O", CultureInfo.InvariantCulture);
			timer = lastRewardTime - now;
			timer = timer.Add(TimeSpan.FromSeconds(43200.0));
		}
	}

	/// <summary>
	/// Weighted pick that returns an index with chance weight / total. For {50,30,20} a roll of 65
	/// passes 50 and falls under 80, giving 1. Non-positive weights throw, and an empty array
	/// returns -1.
	/// </summary>
	private int GetRandomRewardLuckyBox(int[] weights)
	{
		int total = 0;
		int count = weights.Length;
		for (int i = 0; i < count; i++)
		{
			if (weights[i] <= 0)
			{
				throw new ArgumentException("Chưa có bộ giá trị để tính xác suất");
			}
			total += weights[i];
		}
		int roll = new System.Random().Next(0, total);
		int runningSum = 0;
		for (int j = 0; j < count; j++)
		{
			if (roll < (runningSum += weights[j]))
			{
				return j;
			}
		}
		return -1;
	}

	private void RanDomPack()
	{
		// A new pack is rolled only at the start of a cycle. The date stamp and the 12-hour timer
		// are refreshed every time.
		if (day == 0)
		{
			randomPack = GetRandomRewardLuckyBox(probabilityStarterPack);
			day = 1;
			ClientDataCache.Day = day;
			ClientDataCache.RandomPack = randomPack;
			SetDatTimeGetReward();
		}
		LastDateTime = DateTime.Now;
		ClientDataCache.LastDateTime = LastDateTime.ToLongDateString();
		timer = TimeSpan.FromSeconds(43200.0);
	}

	private void SetDatTimeGetReward()
	{
		DateTime now = DateTime.Now;
		lastOpen = now.ToString("yyyy/MM/dd HH:mm:ss");
		ClientDataCache.DateTimeOpenStarterPack = lastOpen;
	}

	public void ButtonStarterPack()
	{
		for (int i = 0; i < Pack.Length; i++)
		{
			Pack[i].SetActive(i == randomPack);
		}
		ZUIManager.Instance.OpenPopup("PanelStarterPack");
	}

	public void RewardBuySuccess()
	{
		RemoveIronSourceAds();
		starterPacks.SetActive(false);
		ClientDataCache.CheckRemoveAds = 1;
		// This flag makes AutoOpenStartPack hide the offer from then on.
		ClientDataCache.CheckBuyStarterPack = 1;
		ZUIManager.Instance.ClosePopup("PanelStarterPack");
		PopUpNotificationPay.SetActive(true);
	}

	private void RemoveIronSourceAds()
	{
		ClientDataCache.CheckRemoveIronAds = 1;
	}
}
