/*
 * Opens a lucky box, credits its rewards and shows them. AutoSelectLuckyBox chooses the box from
 * the static keyOpenLuckyBox. The CalGetKeyLuckyBox coroutine then clears the previous results and
 * draws one reward key per frame from TimerLuckyBoxInterface: three for a normal box, six for an
 * epic box. After a short pause it calls OnClickSkipReward, which reveals and credits every
 * remaining reward through NextReward and then shows the claim button. OnClickClaimReward releases
 * the back-navigation lock, restarts both box animations and switches this panel's visibility.
 * openedBoxKind, storeKeyReward and shownRewardCount carry state from the coroutine to NextReward.
 */
using System;
using System.Collections.Generic;
using Elite.Data;
using MEC;
using ZenveZa;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using PowerUpHandler = Elite.Data.PowerUpHandler;
using LuckyBoxRewardData = DataLuckyBoxManager.LuckyBoxRewardData;

public class LuckyBoxRewardUI : SgkSingleton<LuckyBoxRewardUI>
{
	public GameObject panelShowAll;
	public List<LuckyBoxShowRewardUIChild> listUI;
	public Button btnClaim;
	/// <summary>
	/// 0 opens a normal box, and any other value opens an epic box.
	/// </summary>
	public static int keyOpenLuckyBox = 0;

	/// <summary>
	/// Row indices into dataNormalBox or dataEpicBox, one per reward, in reveal order.
	/// </summary>
	public int[] storeKeyReward;
	private bool flagNextReward = false;
	private int openedBoxKind;
	private string keyTutorial = "TutorialLuckyBox";
	private int numberRewardNormalBox = 3;
	/// <summary>
	/// listUI needs at least this many slots (6), because NextReward indexes listUI by
	/// shownRewardCount.
	/// </summary>
	private int numberRewardEpicBox = 6;
	private Color fullColor = new Color(1f,1f,1f,1f);
	private Color fadeColor = new Color(1f, 1f, 1f, 0f);

    private int shownRewardCount = 0;
    protected override void Awake()
	{
		base.Awake();
	}

	public void AutoSelectLuckyBox()
	{
		
		flagNextReward = false;

		if (keyOpenLuckyBox.Equals(0))
		{
			ReceivedRewardNormalBox();
		}
		else
		{
			ReceivedRewardEpicBox();
		}
	}

	public void DefaultState()
	{
		btnClaim.gameObject.SetActive(false);
		panelShowAll.SetActive(false);
	}

	[Button]
	public void ReceivedRewardNormalBox()
	{
		// CancelWith ties the coroutine to this GameObject, so the draw stops along with it.
		Timing.RunCoroutine(CalGetKeyLuckyBox(0).CancelWith(gameObject));
	}

	[Button]
	public void ReceivedRewardEpicBox()
	{
		Timing.RunCoroutine(CalGetKeyLuckyBox(1).CancelWith(gameObject));
	}

	public void FlagNextReward()
	{
		flagNextReward = false;
	}

	public void OnClickSkipReward()
	{
		int lengthKeyReward = storeKeyReward.Length;

		// The loop runs Length times, but the guard reveals only the rewards not yet shown. If 2
		// of 6 are already shown, four NextReward calls run. A second call after all are shown
		// credits nothing.
		for (int i = 0; i < lengthKeyReward; i++)
		{
			if (shownRewardCount < lengthKeyReward)
			{
				NextReward(true);
			}
		}
		
		GetAllReceived();
	}

	public void OnClickClaimReward()
  {
		// Releases the lock set in CalGetKeyLuckyBox, so back navigation works again.
		TimerLuckyBoxInterface.lockBackOnInterface = false;
		ZUIManager.Instance.EscIsBack = true;
		TimerLuckyBoxInterface.Instance.skeBoxNormal.AnimationState.SetAnimation(0, "hopxanh", true);
		TimerLuckyBoxInterface.Instance.skeEpicNormal.AnimationState.SetAnimation(1, "hopvang", true);
		GetComponent<UIElementsGroup>().SwitchVisibility();
    GC.Collect();
	}

	private void GetAllReceived()
	{
		panelShowAll.SetActive(true);
		btnClaim.gameObject.SetActive(true);
	}

	private IEnumerator<float> CalGetKeyLuckyBox(int boxKind)
	{
		// Hides the claim button, the summary panel and every slot, so a reopened box starts
		// blank.
		btnClaim.gameObject.SetActive(false);
		panelShowAll.SetActive(false);
		foreach (var child in listUI)
		{
			child.gameObject.SetActive(false);
		}

		flagNextReward = true;
		// shownRewardCount counts rewards already shown and credited. Resetting it makes the new box start
		// from the first slot.
		shownRewardCount = 0;
		openedBoxKind = boxKind;
		// Back navigation stays locked until OnClickClaimReward.
		TimerLuckyBoxInterface.lockBackOnInterface = true;

		if (boxKind.Equals(0))
		{
			storeKeyReward = new int[numberRewardNormalBox];

			for (int j = 0; j < numberRewardNormalBox; j++)
			{
				// One frame passes before each draw, so an epic box takes six frames to fill.
				yield return Timing.WaitForOneFrame;
				storeKeyReward[j] = TimerLuckyBoxInterface.Instance.GetKeyStoreNormalBox();
			}
		}
		else
		{
			storeKeyReward = new int[numberRewardEpicBox];

			for (int j = 0; j < numberRewardEpicBox; j++)
			{
				yield return Timing.WaitForOneFrame;
				storeKeyReward[j] = TimerLuckyBoxInterface.Instance.GetKeyStoreEpicBox();
			}
		}

        // Once all keys are drawn, the rewards are revealed automatically after 0.1 seconds.
        yield return Timing.WaitForSeconds(0.1f);
        OnClickSkipReward();
    }

	private void NextReward(bool skip)
	{
		if (openedBoxKind.Equals(0))
		{
			// shownRewardCount picks both the stored key and the UI slot, so slot i always shows
			// reward i.
			var dataReward = TimerLuckyBoxInterface.Instance.data.dataNormalBox[storeKeyReward[shownRewardCount]];

            listUI[shownRewardCount].gameObject.SetActive(true);
			listUI[shownRewardCount].SetUI(TimerLuckyBoxInterface.Instance.GetSpriteFromDataReward(dataReward.typeReward), dataReward.values.ToString());
			ReceivedRewardToDataUnit(dataReward);
		}
		else
		{
			var dataReward = TimerLuckyBoxInterface.Instance.data.dataEpicBox[storeKeyReward[shownRewardCount]];

			listUI[shownRewardCount].gameObject.SetActive(true);
			listUI[shownRewardCount].SetUI(TimerLuckyBoxInterface.Instance.GetSpriteFromDataReward(dataReward.typeReward), dataReward.values.ToString());

			ReceivedRewardToDataUnit(dataReward);
		}

		// Advancing only after crediting keeps each reward credited once and stops the guard in
		// OnClickSkipReward from repeating it.
		shownRewardCount++;
	}

	private void ReceivedRewardToDataUnit(LuckyBoxRewardData input)
	{
		// Every SpinReward member is handled. Drone credits PowerUpKind.Booters.
		switch (input.typeReward)
		{
			case LuckyBoxRewardData.SpinReward.Stars:
				GameUnit.Instance.AddStar(input.values);
				break;
			case LuckyBoxRewardData.SpinReward.Gems:
				GameUnit.Instance.AddGem(input.values);
				break;
			case LuckyBoxRewardData.SpinReward.Magnetic:
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.Magnetic, input.values);
				break;
			case LuckyBoxRewardData.SpinReward.HP:
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.HP, input.values);
				break;
			case LuckyBoxRewardData.SpinReward.DoubleStar:
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.DoubleStar, input.values);
				break;
			case LuckyBoxRewardData.SpinReward.Drone:
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.Booters, input.values);
				break;
			case LuckyBoxRewardData.SpinReward.NormalBox:
				GameUnit.Instance.AddNormalBox(input.values);
				break;
			case LuckyBoxRewardData.SpinReward.EpicBox:
				GameUnit.Instance.AddEpicBox(input.values);
				break;
		}
	}
}
