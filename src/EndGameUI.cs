/*
 * Builds the end-of-level results screen for both the Win and Lose scenes. Start does the work in
 * one pass: it reads the active scene name, grants stars and medals for each mission goal met,
 * saves the level result, updates daily quests and sends analytics. It then starts AnimationUI,
 * which creates the shared DOTween sequence that counts the numbers up on screen. The buttons
 * afterwards return to the menu, show interstitial ads at a set rate, open the store rating
 * prompt, or play a rewarded ad that leads to ExtraStar and pays playerStar a second time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DOTweenExtension;
using Elite.Data;
using I2.Loc;
using ZenveZa;
using Squadron1943;
using Squadron1943.Network;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndGameUI : SgkSingleton<EndGameUI>
{
	/// <summary>
	/// These are static, so they keep their values across scene loads. Start computes the HP goal
	/// from playerHp / playerMaxHp and always grants playerStar.
	/// </summary>
	public static int playerHp = 100;

	public static int playerMaxHp = 60;

	public static int playerStar = 300;

	public static int totalGem = 100;

	/// <summary>
	/// Three decimal digits: hundreds for the level being cleared, tens for the HP goal, units for
	/// the kill goal. For example, 110 means cleared with the HP goal met and the kill goal not
	/// met.
	/// </summary>
	private int missionCompleted;

	public Text[] TextstarMission;

	public Transform[] checkMission;

	public GameObject starsGameObject;

	public Image[] allStars;

	public GameObject[] AnimStar;

	public Text star;

	public Text total;

	public Text totalStar;

	public Text level;

	public Button x2Star;

	public Text scorex2Star;

	private int totalEnemyKill;

	private int totalEnemy;

	/// <summary>
	/// Counts the goals met in this run, starting at 1 for clearing the level. It reaches 3 only
	/// when the HP and kill goals are both met this run, whether or not they were earned before.
	/// </summary>
	private int sosao;

	private int starToAdd;

	private bool isWin;

	/// <summary>
	/// Created in AnimationUI one frame after Start. Start and ExtraStar append to it or kill it.
	/// </summary>
	private Sequence mySequence;

	public float duration = 1f;

	private int totalScore;

	private int checkLevel;

	private int checkRateStore;

	private int checkAds;

	public bl_SceneLoader bl;

	public GameObject Rating;

	private string RateAndroid = "market://details?id=com.example.game";

	private string RateIOS = "https://itunes.apple.com/us/app/example-game/id0000000000";

	public Text textChangeRate;

	public GameObject[] buttonRate;

	public Image newScore;

	/// <summary>
	/// Reset on each enable and set by RewardVideo. CloseVideo grants the extra stars only when it
	/// is set.
	/// </summary>
	private bool isFinishVideo;

	/// <summary>
	/// Handler passed to the ad manager in WatchAds. OnRewardedComplete is added in Start and
	/// removed in OnDestroy.
	/// </summary>
	private UnityAction rewardedAdsCompleted;

	private void OnEnable()
	{
		isFinishVideo = false;
	}

	private void OnRewardedComplete()
	{
		ExtraStar();
	}

	private void CloseVideo()
	{
		if (isFinishVideo)
		{
			ExtraStar();
		}
	}

	private void InterstitialAdLoadFailedEvent(IronSourceError error)
	{
	}

	private void RewardVideo(IronSourcePlacement placement)
	{
		isFinishVideo = true;
	}

	private void Start()
	{
		checkAds = ClientDataCache.CheckShowAds;
		checkRateStore = ClientDataCache.RateStore;
		MusicBase.Instance.StopMusic();
		// The scene name decides the outcome. "Lose" plays the lose sound, and isWin below is true
		// only for "Win".
		if (SceneManager.GetActiveScene().name == "Lose")
		{
			SoundBase._instance.PlayOne(SoundBase._instance.Lose);
		}
		ShowLevel();
		isWin = (SceneManager.GetActiveScene().name == "Win");
		starsGameObject.SetActive(isWin);
		totalScore = LevelManagerCore.Score;
		rewardedAdsCompleted = (UnityAction)Delegate.Combine(rewardedAdsCompleted, new UnityAction(OnRewardedComplete));
		// Granted on both win and lose, before any mission rewards.
		PersistentSingleton<GameUnit>.Instance.AddStar(playerStar);
		if (isWin)
		{
			SoundBase.instance.GetComponent<AudioSource>().Stop();
			SoundBase._instance.PlayOne(SoundBase._instance.CompleteMission);
			missionCompleted = ClientDataCache.LevelStarCountConst;
			// Reward per goal for this level and mode (0 normal, 1 hard, 2 crazy), using openLevel
			// - 1 as the table index. Each goal rewarded in this run adds this same amount.
			switch (ShowPopUpChoose.modePlay)
			{
			case 0:
				starToAdd = RewardWhenCompleteMissionSheet.Get(ShowPopUpChoose.openLevel - 1).normal;
				break;
			case 1:
				starToAdd = RewardWhenCompleteMissionSheet.Get(ShowPopUpChoose.openLevel - 1).hard;
				break;
			case 2:
				starToAdd = RewardWhenCompleteMissionSheet.Get(ShowPopUpChoose.openLevel - 1).crazy;
				break;
			}
			// Totals across all enemy types, used for the kill ratio below.
			foreach (KeyValuePair<string, int> killed in LevelManagerCore.enemyKilled)
			{
				totalEnemyKill += killed.Value;
			}
			foreach (KeyValuePair<string, int> spawned in LevelManagerCore.enemySpawned)
			{
				totalEnemy += spawned.Value;
			}
			sosao = 1;
			// Below 100 means the level was never cleared in any form. The first clear sets the
			// hundreds digit and pays the clear reward once.
			if (missionCompleted < 100)
			{
				missionCompleted = 100;
				AddStarWhenCompleteMission();
				mySequence.Append(TextstarMission[0].DOTextInt(0, starToAdd, duration));
				PersistentSingleton<GameUnit>.Instance.AddMedal(1);
				PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(AchievementType.TotalCollectedMedals, 1);
				TextstarMission[0].gameObject.SetActive(true);
				AnimStar[0].SetActive(true);
				SoundBase._instance.PlayOne(SoundBase._instance.Dapsao);
			}
			else
			{
				allStars[0].enabled = true;
			}
			checkMission[0].gameObject.SetActive(true);
			int clearedDigit = 1;
			// Splits the saved digits. For example, 101 gives hpGoalDigit (101-100)/10 = 0 and
			// killGoalDigit 101-100-0 = 1. Goals earned earlier show their star without paying
			// again.
			int hpGoalDigit = (missionCompleted - clearedDigit * 100) / 10;
			int killGoalDigit = missionCompleted - clearedDigit * 100 - hpGoalDigit * 10;
			if (hpGoalDigit == 1)
			{
				checkMission[1].gameObject.SetActive(true);
				allStars[1].enabled = true;
			}
			if (killGoalDigit == 1)
			{
				checkMission[2].gameObject.SetActive(true);
				allStars[2].enabled = true;
			}
			// Kill goal: at least 95% of spawned enemies killed, so 19 of 20 (0.95) passes and 18
			// of 20 does not. The reward is paid only if the digit was still 0.
			if ((float)totalEnemyKill / totalEnemy >= 0.95f)
			{
				sosao++;
				if (killGoalDigit == 0)
				{
					killGoalDigit = 1;
					AddStarWhenCompleteMission();
					TextstarMission[2].gameObject.SetActive(true);
					mySequence.Append(TextstarMission[2].DOTextInt(0, starToAdd, duration));
					checkMission[2].gameObject.SetActive(true);
					AnimStar[2].SetActive(true);
					SoundBase._instance.PlayOne(SoundBase._instance.Dapsao);
					PersistentSingleton<GameUnit>.Instance.AddMedal(1);
					PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(AchievementType.TotalCollectedMedals, 1);
				}
			}
			// HP goal: remaining HP at least 80% of max, so 48 of 60 passes. As with the kill
			// goal, the reward is paid only on the first success.
			if ((float)playerHp / playerMaxHp >= 0.8f)
			{
				sosao++;
				if (hpGoalDigit == 0)
				{
					hpGoalDigit = 1;
					AddStarWhenCompleteMission();
					PersistentSingleton<GameUnit>.Instance.AddMedal(1);
					TextstarMission[1].gameObject.SetActive(true);
					mySequence.Append(TextstarMission[1].DOTextInt(0, starToAdd, duration));
					checkMission[1].gameObject.SetActive(true);
					AnimStar[1].SetActive(true);
					SoundBase._instance.PlayOne(SoundBase._instance.Dapsao);
					PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(AchievementType.TotalCollectedMedals, 1);
				}
			}
			// Re-encodes the possibly upgraded digits. For example, clearing with both goals met
			// gives 100 + 10 + 1 = 111, which LevelsMap stores for this level and mode.
			missionCompleted = clearedDigit * 100 + hpGoalDigit * 10 + killGoalDigit;
			LevelsMap.CompleteLevel(ShowPopUpChoose.openLevel, missionCompleted, ShowPopUpChoose.modePlay);
			ShowPopUpChoose.isWin = true;
			// Every goal was met in this single run.
			if (sosao == 3)
			{
				PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(1, DailyQuestType.MissionsComplete);
			}
			if (ShowPopUpChoose.modePlay == 0)
			{
				PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(1, DailyQuestType.NormalIsEasy);
			}
			else if (ShowPopUpChoose.modePlay == 1)
			{
				PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(1, DailyQuestType.HardIsHandle);
			}
			else
			{
				PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(1, DailyQuestType.CrazyIsPossible);
			}
			x2Star.gameObject.SetActive(true);
			// The rating prompt appears only past level 4 and only while RateStore is still 0.
			if (ShowPopUpChoose.openLevel > 4 && checkRateStore == 0)
			{
				StartCoroutine(WaitShowRate());
			}
			if (ShowPopUpChoose.openLevel == 1 && ShowPopUpChoose.modePlay == 0)
			{
				ClientDataCache.PassLv1 = 1;
			}
			// A new best score is stored, and its badge pops in after a 3-second delay so that it
			// follows the counting animation.
			if (OnlineCache.ScoreLocal < totalScore)
			{
				OnlineCache.ScoreLocal = totalScore;
				this.Delay(3f, delegate
				{
					newScore.gameObject.SetActive(true);
					mySequence.Append(newScore.rectTransform.DOScale(1.5f, 0.15f).From());
				});
			}
			if (ShowPopUpChoose.modePlay == 0)
			{
				if (ShowPopUpChoose.openLevel > LevelsMap.logLevelHighest)
				{
					Debug.Log("Reached new lv");
				}
				// Analytics level ids are offset per mode: normal uses the level number, hard adds
				// 1000, crazy adds 2000. The mode is sent as 1 to 3.
				FirebaseLogger.LogLevelComplete(ShowPopUpChoose.openLevel, ShowPopUpChoose.modePlay + 1);
				FirebaseLogger.LogLevelComplete("Normal", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
				LogAppsFlyerAndFacebook.TrackFacebookCompleteLevel(ShowPopUpChoose.openLevel.ToString(), "Normal");
			}
			else if (ShowPopUpChoose.modePlay == 1)
			{
				FirebaseLogger.LogLevelComplete(ShowPopUpChoose.openLevel + 1000, ShowPopUpChoose.modePlay + 1);
				FirebaseLogger.LogLevelComplete("Hard", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
				LogAppsFlyerAndFacebook.TrackFacebookCompleteLevel(ShowPopUpChoose.openLevel.ToString(), "Hard");
			}
			else
			{
				FirebaseLogger.LogLevelComplete(ShowPopUpChoose.openLevel + 2000, ShowPopUpChoose.modePlay + 1);
				FirebaseLogger.LogLevelComplete("Crazy", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
				LogAppsFlyerAndFacebook.TrackFacebookCompleteLevel(ShowPopUpChoose.openLevel.ToString(), "Crazy");
			}
		}
		else if (ShowPopUpChoose.modePlay == 0)
		{
			FirebaseLogger.LogLevelFail(ShowPopUpChoose.openLevel, FirebaseLogger.EVENT_LEVEL_FAIL, ShowPopUpChoose.modePlay + 1);
			FirebaseLogger.LogLevelFail("Normal", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
		}
		else if (ShowPopUpChoose.modePlay == 1)
		{
			FirebaseLogger.LogLevelFail(ShowPopUpChoose.openLevel + 1000, FirebaseLogger.EVENT_LEVEL_FAIL, ShowPopUpChoose.modePlay + 1);
			FirebaseLogger.LogLevelFail("Hard", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
		}
		else
		{
			FirebaseLogger.LogLevelFail(ShowPopUpChoose.openLevel + 2000, FirebaseLogger.EVENT_LEVEL_FAIL, ShowPopUpChoose.modePlay + 1);
			FirebaseLogger.LogLevelFail("Crazy", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
		}
		// Saves every star and medal change made above before the results animation starts.
		PersistentSingleton<GameUnit>.Instance.Save();
		StartCoroutine(AnimationUI(1));
		ShowPopUpChoose.checkOpenUpgrade = false;
		new CSUpdatePlayer(Player.GetCurPlayer()).Send();
		// The local level value is sent only while the highest level in every mode is below 21.
		if (ClientDataCache.LevelHighestNormalMode < 21 && ClientDataCache.LevelHighestHardMode < 21 && ClientDataCache.LevelHighestCrazyMode < 21)
		{
			new CSLocalLevelValue(OnlineCache.LevelValue, OnlineCache.ScoreLocal).Send();
		}
		FirebaseLogger.LogCoinChange("Sao", playerStar, PersistentSingleton<GameUnit>.Instance.StarNumber, FirebaseLogger.EVENT_LEVEL_COMPLETE);
	}

	/// <summary>
	/// Pays one goal's reward. Callers also add the medal and achievement.
	/// </summary>
	private void AddStarWhenCompleteMission()
	{
		PersistentSingleton<GameUnit>.Instance.AddStar(starToAdd);
	}

	private void ShowLevel()
	{
		if (ShowPopUpChoose.modePlay == 0)
		{
			level.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel + " - " + ScriptLocalization.name_NORMAL;
		}
		else if (ShowPopUpChoose.modePlay == 1)
		{
			level.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel + " - " + ScriptLocalization.name_HARD;
		}
		else if (ShowPopUpChoose.modePlay == 2)
		{
			level.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel + " - " + ScriptLocalization.name_CRAZY;
		}
	}

	/// <summary>
	/// Waits frameCount frames, then queues the counters. Stars count from 0 to playerStar on both
	/// star texts, then the score, then the best score. With no stars the double button is
	/// disabled, because ExtraStar would have nothing to double.
	/// </summary>
	private IEnumerator AnimationUI(int frameCount)
	{
		for (int i = 0; i < frameCount; i++)
		{
			yield return null;
		}
		mySequence = DOTween.Sequence();
		if (playerStar > 0)
		{
			mySequence.Append(DOTween.To(() => 0, delegate(int it)
			{
				star.text = it.ToString();
				scorex2Star.text = it.ToString();
			}, playerStar, duration));
		}
		else
		{
			x2Star.interactable = false;
		}
		mySequence.Append(total.DOTextInt(0, totalScore, duration));
		mySequence.Append(totalStar.DOTextInt(0, OnlineCache.ScoreLocal, duration));
	}

	/// <summary>
	/// Shows the prompt after half a second and marks it as shown, so it appears once.
	/// </summary>
	private IEnumerator WaitShowRate()
	{
		yield return new WaitForSeconds(0.5f);
		Rating.SetActive(true);
		ClientDataCache.RateStore = 1;
	}

	public void CloseRating()
	{
		textChangeRate.text = "Thank you for your rating\nWe will do our best to improve the game on next updates.";
		buttonRate[0].gameObject.SetActive(false);
		buttonRate[1].gameObject.SetActive(false);
		ClientDataCache.RateStore = 1;
	}

	public void CanceRating()
	{
		Rating.SetActive(false);
	}

	/// <summary>
	/// Opens the store page. The rated flag is set only when a network is reachable, so an offline
	/// attempt can prompt again later.
	/// </summary>
	public void RateNow()
	{
		Application.OpenURL(RateAndroid);
		Rating.SetActive(false);
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		ClientDataCache.RateStore = 1;
	}

	public void NextLevel()
	{
		bl.LoadLevel("Menu");
		ShowAds();
		SoundBase._instance.PlayOne(SoundBase._instance.Click);
		FirebaseLogger.LogButtonClick("Win", "Next");
	}

	public void ReStart()
	{
		ShowPopUpChoose.checkOpenUpgrade = true;
		bl.LoadLevel("Menu");
		ShowAds();
		SoundBase._instance.PlayOne(SoundBase._instance.Click);
		FirebaseLogger.LogButtonClick("ReStart", "ReStart");
	}

	/// <summary>
	/// The first three calls only raise the persisted counter. After that, each call increments
	/// coutAds and shows an interstitial unless the count is a multiple of 3: counts 4 and 5 show,
	/// 6 skips.
	/// </summary>
	private void ShowAds()
	{
		GC.Collect();
		if (checkAds >= 3)
		{
			UIManager.coutAds++;
			if (UIManager.coutAds % 3 != 0)
			{
				PersistentSingleton<IronSourceManager>.Instance.ShowInterstitialAd();
			}
		}
		else
		{
			checkAds++;
			ClientDataCache.CheckShowAds = checkAds;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene("Menu");
		}
	}

	public void WatchAds()
	{
		PersistentSingleton<IronSourceManager>.Instance.ShowRewardedAds(rewardedAdsCompleted);
		SoundBase._instance.PlayOne(SoundBase._instance.Click);
		FirebaseLogger.LogButtonClick("Victory", "x2_Star");
		// Completes the running sequence at once, so the counters sit at their final values before
		// ExtraStar animates from them.
		mySequence.Kill(true);
	}

	/// <summary>
	/// Grants playerStar again and animates the star text from playerStar to double. The score text
	/// rises by playerStar * 10, for example 30 stars adds 300. Disabling the button blocks a
	/// second claim from it.
	/// </summary>
	public void ExtraStar()
	{
		if (playerStar > 0)
		{
			DOTween.Kill("x2Star", true);
			x2Star.interactable = false;
			DOTween.To(() => playerStar, delegate(int it)
			{
				star.text = it.ToString();
				scorex2Star.text = it.ToString();
			}, 2 * playerStar, duration);
			total.DOTextInt(totalScore, totalScore + playerStar * 10, duration);
			PersistentSingleton<GameUnit>.Instance.AddStar(playerStar);
			FirebaseLogger.LogCoinChange("Sao", playerStar, PersistentSingleton<GameUnit>.Instance.StarNumber, "x2_Star");
		}
	}

	/// <summary>
	/// Detaches the handler added in Start.
	/// </summary>
	private void OnDestroy()
	{
		rewardedAdsCompleted = (UnityAction)Delegate.Remove(rewardedAdsCompleted, new UnityAction(OnRewardedComplete));
	}
}
