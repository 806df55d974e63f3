/*
 * Shows the online reward popup, with four claim slots unlocked by OnlineReWardControl.totalTime.
 * After the first frame it restores saved claims and unlocks slots whose time has been reached.
 * Update then unlocks new slots and refreshes the clock. When the first threshold is reached, it
 * shows the button and opens the popup once. Claim grants the slot's prize, marks it done and
 * saves the claim. The notification dot hides once no slot can be claimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elite.Data;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class OnlineReward : MonoBehaviour
{
	public Text textTimeReward;

	public Button[] buttonClaim;

	[SerializeField]
	private bool[] isClaimed;

	[SerializeField]
	private int[] timeToReward;

	[SerializeField]
	private Text[] textDoneClaim;

	public Image notifine;

	private Action checkNotifine;

	public GameObject PopUp;

	public Button Btn_OnlineReward;

	private int hour;

	private int minute;

	private int second;

	/// <summary>
	/// Copy of the saved auto-open flag: 0 until the popup has opened by itself once since the last
	/// reset, then 1.
	/// </summary>
	private int firstOpenOnline;

	private string clock = "{0:00}:{1:00}:{2:00}";

	private void Start()
	{
		SetDelayEndFame();
		firstOpenOnline = ClientDataCache.AutoOpenOnlineReward;
	}

	public void SetDelayEndFame()
	{
		StartCoroutine(DelayEndFame());
	}

	private IEnumerator DelayEndFame()
	{
		// Waiting until the end of the frame lets other Start methods run first, including the one
		// that loads totalTime.
		yield return new WaitForEndOfFrame();
		for (int i = 0; i < 4; i++)
		{
			int claimRewardX = ClientDataCache.GetClaimRewardX(i);
			if (claimRewardX == 1)
			{
				buttonClaim[i].interactable = false;
				textDoneClaim[i].text = ScriptLocalization.community_btn_done;
				isClaimed[i] = true;
				continue;
			}
			textDoneClaim[i].text = ScriptLocalization.comunity_btn_claim;
			// An unclaimed slot unlocks once its own threshold has been played.
			if (OnlineReWardControl.Instance.totalTime >= (float)timeToReward[i])
			{
				buttonClaim[i].interactable = true;
				notifine.gameObject.SetActive(true);
			}
		}
		Check();
		// Claim calls checkNotifine, which runs Check again after each claim.
		checkNotifine += Check;
	}

	private void OnDestroy()
	{
		checkNotifine -= Check;
	}

	private void Update()
	{
		if ((float)timeToReward[0] <= OnlineReWardControl.Instance.totalTime)
		{
			if (firstOpenOnline == 0)
			{
				firstOpenOnline = 1;
				ClientDataCache.AutoOpenOnlineReward = firstOpenOnline;
				Btn_OnlineReward.gameObject.SetActive(true);
				StartCoroutine(WaitOpenPopUp());
			}
		}
		else if (firstOpenOnline == 0)
		{
			Btn_OnlineReward.gameObject.SetActive(false);
		}
		if (OnlineReWardControl.Instance.totalTime < 7201f)
		{
			ReciveReward();
			// The clock refreshes every 20th frame while the popup is open; 3725 seconds shows as
			// 01:02:05.
			if (PopUp.activeInHierarchy && Time.frameCount % 20 == 0)
			{
				hour = Mathf.FloorToInt(OnlineReWardControl.Instance.totalTime / 3600f);
				minute = Mathf.FloorToInt(OnlineReWardControl.Instance.totalTime % 3600f / 60f);
				second = Mathf.FloorToInt(OnlineReWardControl.Instance.totalTime % 3600f % 60f);
				textTimeReward.text = string.Format(clock, hour, minute, second);
			}
		}
	}

	private IEnumerator WaitOpenPopUp()
	{
		yield return new WaitForSeconds(1f);
		ZUIManager.Instance.OpenPopup("PanelOnlineReward");
	}

	private void Check()
	{
		// Only ever hides the dot, and only when none of the four buttons can be claimed.
		if (!buttonClaim[0].interactable && !buttonClaim[1].interactable && !buttonClaim[2].interactable && !buttonClaim[3].interactable)
		{
			notifine.gameObject.SetActive(false);
		}
	}

	private void ReciveReward()
	{
		// isClaimed means already unlocked this session or claimed today (set from the saved claims).
		if ((float)timeToReward[0] <= OnlineReWardControl.Instance.totalTime && !isClaimed[0])
		{
			buttonClaim[0].interactable = true;
			notifine.gameObject.SetActive(true);
			isClaimed[0] = true;
		}
		if ((float)timeToReward[1] <= OnlineReWardControl.Instance.totalTime && !isClaimed[1])
		{
			buttonClaim[1].interactable = true;
			notifine.gameObject.SetActive(true);
			isClaimed[1] = true;
		}
		if ((float)timeToReward[2] <= OnlineReWardControl.Instance.totalTime && !isClaimed[2])
		{
			buttonClaim[2].interactable = true;
			notifine.gameObject.SetActive(true);
			isClaimed[2] = true;
		}
		if ((float)timeToReward[3] <= OnlineReWardControl.Instance.totalTime && !isClaimed[3])
		{
			buttonClaim[3].interactable = true;
			notifine.gameObject.SetActive(true);
			isClaimed[3] = true;
		}
	}

	public void Claim(int index)
	{
		switch (index)
		{
		case 0:
			PersistentSingleton<GameUnit>.Instance.AddStar(200);
			break;
		case 1:
			PersistentSingleton<GameUnit>.Instance.AddStar(500);
			break;
		case 2:
			PersistentSingleton<GameUnit>.Instance.AddStar(1000);
			break;
		case 3:
			PersistentSingleton<GameUnit>.Instance.AddNormalBox(1);
			break;
		}
		buttonClaim[index].interactable = false;
		textDoneClaim[index].text = ScriptLocalization.community_btn_done;
		checkNotifine();
		// Saving 1 makes DelayEndFame show this slot as done on later opens, until the daily reset
		// sets it back to 0.
		ClientDataCache.SetClaimX(index, 1);
	}
}
