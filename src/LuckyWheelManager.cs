/*
 * Credits a lucky-wheel prize and shows it. CollectReward takes a segment index and reads that
 * entry's reward kind and amount from the inspector-edited data list. It adds the amount through
 * the matching game singleton, puts the kind's sprite from TimerLuckyBoxInterface's shared sprite
 * data into the popup icon, and then opens the reward popup. OnEnable and OnDisable call the same
 * toggle on TimerHoldOnUI, so each enable is matched by a disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Elite.Data;
using Players;
using ZenveZa;

public class LuckyWheelManager : MonoBehaviour
{
	/// <summary>
	/// One wheel segment's prize: which reward kind to grant and how many of it (values).
	/// </summary>
	[System.Serializable]
	public class SpinRewardData
	{
		public enum SpinReward
		{
			Stars,
			Gems,
			Magnetic,
			HP,
			DoubleStar,
			Drone,
			NormalBox,
			EpicBox,
			Ticket
		}
		public SpinReward typeReward;
		public int values;
	}

	[TableList]
	public List<SpinRewardData> data;
	public I2.MiniGames.PrizeWheel _Game;
	/// <summary>
	/// Index of the last segment passed to CollectReward; shown read-only in the inspector.
	/// </summary>
	[ReadOnly] public int indexRewardLucky = 0;

	[Header("Pop-up Show Reward Spin")]
	public GameObject popupRewardSpin;
	public Image iconReawardSpin;

	public void CollectReward(int index)
	{

		indexRewardLucky = index;
		// The index goes straight into the list with no range check, so it must be a valid
		// position in data or the call throws ArgumentOutOfRangeException.
		var spinRewardData = this.data[index];
		Debug.Log("Phan Thuong La: " + spinRewardData.typeReward);
		Debug.Log("So luong: " + spinRewardData.values);

		switch (spinRewardData.typeReward)
		{
			case SpinRewardData.SpinReward.Stars:
				GameUnit.Instance.AddStar(spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprStars;
				iconReawardSpin.SetNativeSize();
				break;
			case SpinRewardData.SpinReward.Gems:
				GameUnit.Instance.AddGem(spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprGems;
				iconReawardSpin.SetNativeSize();
				break;
			case SpinRewardData.SpinReward.Magnetic:
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.Magnetic, spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprMagnetic;
				iconReawardSpin.SetNativeSize();
				break;
			case SpinRewardData.SpinReward.HP:
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.HP, spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprHP;
				iconReawardSpin.SetNativeSize();
				break;
			case SpinRewardData.SpinReward.DoubleStar:
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.DoubleStar, spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprDoubleStar;
				iconReawardSpin.SetNativeSize();
				break;
			case SpinRewardData.SpinReward.Drone:
				// Drone prizes are credited as the Booters power-up kind.
				PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.Booters, spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprDrone;
				iconReawardSpin.SetNativeSize();
				break;
			case SpinRewardData.SpinReward.NormalBox:
				GameUnit.Instance.AddNormalBox(spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprNormalBox;
				iconReawardSpin.SetNativeSize();
				break;
			case SpinRewardData.SpinReward.EpicBox:
				GameUnit.Instance.AddEpicBox(spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprEpicBox;
				// The epic box icon gets a fixed 147 by 93 size instead of the sprite's native
				// size used by every other kind.
				iconReawardSpin.rectTransform.sizeDelta = new Vector2(147f, 93f);
				break;
			case SpinRewardData.SpinReward.Ticket:
				GameUnit.Instance.AddSpinTicket(spinRewardData.values);
				iconReawardSpin.sprite = TimerLuckyBoxInterface.Instance.data.sprTicket;
				iconReawardSpin.SetNativeSize();
				// A ticket makes a ticket spin possible, so the spin notification is switched on
				// and the wheel panel re-picks which spin hint to light.
				NotificationUIAuto.instance.objNotifySpin.SetActive(true);
				// Thong tin den Wheel Off
				TimerLuckyWheelFreeInterface.Instance.CheckLightButton();
				break;

		}
		popupRewardSpin.SetActive(true);
	}

	private void OnEnable()
	{
		TimerHoldOnUI.Instance.ToggleUILuckyWheel();
	}

	private void OnDisable()
	{
		TimerHoldOnUI.Instance.ToggleUILuckyWheel();
	}
}
