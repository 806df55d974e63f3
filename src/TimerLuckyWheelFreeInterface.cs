/*
 * Offers lucky-wheel spins from the free cooldown, a rewarded ad, a spin ticket or 2500 stars,
 * starts the wheel with navigation locked, and shows the cooldown as four digits. Start subscribes
 * to TimerLuckyWheelFree's onInitialize and onCanClaim. OnInitialize decides whether the free
 * button shows and sets waitInGame, which OnCanClaim and OnEnable need before they act. RunWheel
 * sets runWheel, which blocks further spins, closing and Escape handling until WheelStop clears it
 * after a short delay. ClientDataCache.ActiveWatchAdsFree keeps the ad spin disabled from its use
 * until the free spin is available again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using Sirenix.OdinInspector;
using Spine.Unity;
using NiobiumStudios;
using Sky;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Players;
using Elite.Data;
using NewUI;
using ZenveZa;

public class TimerLuckyWheelFreeInterface : SgkSingleton<TimerLuckyWheelFreeInterface>
{
	public I2.MiniGames.PrizeWheel wheelGame;

	[Header("Panel Reward")]
	[LabelText("Free Wheel Button")]
	public Button buttonClaim;
	public Text[] txtTime;
	public Text txtNumberTicketSpin;
	public Button btnWatchAdsWheel;

	public GameObject lockNavigationObj;
	public UIElementsGroup popupNotEnoughMoney;
	public UIElementsGroup popupNotEnoughTicket;

	public GameObject effectTicket;
	public GameObject tutorialObj;
	/// <summary>
	/// Read from FirstOpenLuckyWheel, it stays 0 until the first free spin; while it is 0,
	/// OnInitialize always offers the free spin and Update draws no countdown.
	/// </summary>
	private int keyFirstOpen;
	#region AdsUnits
	private UnityAction rewardedAdsCompleted;
	public UnityAction<string> callbackIAP;
	/// <summary>
	/// Set by RewardedAdComplete and consumed by ClosedAdComplete, so closing an ad only spins if
	/// the reward arrived first; OnEnable clears it.
	/// </summary>
	private bool flagRewardVideoRunSpin = false;
	#endregion
	public Slider uiSliderSwitchLuckyWheel;
	public GameObject[] lightButton;

	protected override void Awake()
	{
		base.Awake();
		keyFirstOpen = PlayerPrefs.GetInt("FirstOpenLuckyWheel");
	}

	/// <summary>
	/// A null clip falls back to the shared default click sound.
	/// </summary>
	public void PlaySoundClick(AudioClip inputClip = null){		
		if (inputClip!=null)
		{
			SoundBase._instance.PlayOne(inputClip);
		}
		else{
			SoundBase._instance.PlayOne(SoundBase._instance.Click);
		}
	}

	void Start()
	{
		// These two subscriptions are removed in OnDestroy rather than OnDisable, so timer events
		// still reach the panel while it is hidden.
		TimerLuckyWheelFree.onCanClaim += OnCanClaim;
		TimerLuckyWheelFree.onInitialize += OnInitialize;

		// Force Off
		if(NotificationUIAuto.instance.checkTimerFirst != null){
			NotificationUIAuto.instance.checkTimerFirst.Dispose();	
		}

		// Both spin buttons stay hidden until OnInitialize decides what is available.
		DefaultUI();

		buttonClaim.onClick.AddListener(delegate{
			if (!runWheel)
			{
				GetFreeWheel();
			}
			PlaySoundClick();
		});

		btnWatchAdsWheel.onClick.AddListener(delegate{
			if (!runWheel)
			{
				// The lambda reads rewardedAdsCompleted at click time, so the handler added at the
				// end of Start is already attached.
				PersistentSingleton<IronSourceManager>.Instance.ShowRewardedAds(rewardedAdsCompleted);
				FirebaseLogger.LogButtonClick("Menu", "Open_Watch_Ads_Lucky_Wheel");
			}
			PlaySoundClick();
		});

		HandleNumberTicket();
		rewardedAdsCompleted += OnRewardedCompleted;
		
	}

	private void OnRewardedCompleted()
	{
		// Making the button non-interactable and setting ActiveWatchAdsFree to 1 keeps the ad spin
		// off until the free spin returns and the flag is reset to 0.
		btnWatchAdsWheel.interactable = false;
		RunWheel();
		ClientDataCache.ActiveWatchAdsFree = 1;
	}

	[Button]
	public void OnResetClick()
	{
		TimerLuckyWheelFree.instance.Reset();
		buttonClaim.gameObject.SetActive(true);
		ConvertPlayerPrefToSaveGame.DeleteKey("ActiveWatchAdsFree");
	}
	private void ClaimReward(int index)
	{
		// Restarts the cooldown, then hides the free button; CheckLightButton and CheckNotify read
		// that button's active state to tell whether a free spin is left.
		TimerLuckyWheelFree.instance.ClaimReward(index);
		buttonClaim.gameObject.SetActive(false);
		Debug.Log("Successfully Timer Free");
	}

	private void OnEnable()
	{
		GameUnit.SpinTicketUpdateSuccess += HandleNumberTicket;
		callbackIAP += OnPurchaseCompleted;
		// The tutorial keeps showing until the first RunWheel stores TutorialLuckyWheel = 1.
		if(PlayerPrefs.GetInt("TutorialLuckyWheel") == 1){
			tutorialObj.SetActive(false);
		}else{
			tutorialObj.SetActive(true);
		}
		txtNumberTicketSpin.text = numberSpin + GameUnit.Instance.SpinTicketNumber;
		// waitInGame is true only after a successful OnInitialize; before that, the free button's
		// state is not yet decided.
		if (waitInGame)
		{
			CheckLightButton();
		}
		flagRewardVideoRunSpin = false;
	}

	private void OnPurchaseCompleted(string productID)
	{
		LogAppsFlyerAndFacebook.TrackAppflyerPurchase(productID);
		LogAppsFlyerAndFacebook.TrackFacebookPurchase(productID);
		// Only the spin-ticket pack closes the not-enough-ticket popup and relights the spin
		// hints.
		if (productID == "packagecombo_spinticket1"){
			popupNotEnoughTicket.SwitchVisibility();
			ClosePopUp();

			// Lighting On
			NotificationUIAuto.instance.objNotifySpin.SetActive(true);
			CheckLightButton();
		}
	}

	private void OnDestroy()
	{
		TimerLuckyWheelFree.onCanClaim -= OnCanClaim;
		TimerLuckyWheelFree.onInitialize -= OnInitialize;
	}

	private void OnDisable()
	{
		GameUnit.SpinTicketUpdateSuccess -= HandleNumberTicket;
		callbackIAP -= OnPurchaseCompleted;
	}

	private void ClosedAdComplete()
	{
		if (flagRewardVideoRunSpin)
		{
			btnWatchAdsWheel.interactable = false;
			RunWheel();
			ClientDataCache.ActiveWatchAdsFree = 1;
		}
		flagRewardVideoRunSpin = false;
	}

	private void RewardedAdComplete(IronSourcePlacement placement)
	{
		flagRewardVideoRunSpin = true;
	}

	// Function get Free Wheel
	private void GetFreeWheel(){
		// The first free spin records FirstOpenLuckyWheel, after which Update shows the countdown
		// and later launches use the saved cooldown.
		if (keyFirstOpen.Equals(0))
		{
			PlayerPrefs.SetInt("FirstOpenLuckyWheel", 1);
			keyFirstOpen = 1;
		}
		// Must run before RunWheel: it hides the free button, so the CheckLightButton inside
		// RunWheel no longer lights the free spin.
		ClaimReward(0);

		RunWheel();

		// Check Notify
		if(GameUnit.Instance.SpinTicketNumber>0){
			NotificationUIAuto.instance.objNotifySpin.SetActive(true);
		}else{
			NotificationUIAuto.instance.objNotifySpin.SetActive(false);
		}
	}
	
	int[] minT = new int[2];
	int[] secondT = new int[2];
	TimeSpan timer;
	private static string numberSpin = "x";

	public SkeletonGraphic skeGraphicDenSang;
	List<int> digits = new List<int>();
	private bool runWheel;
	public Animator animSwitchLuckyWheel;

	private string keySwitchState = "SwitchCGUILuckyWheel";

	public void HandleSliderSwitchLuckyWheel(float t){	
		animSwitchLuckyWheel.SetFloat(keySwitchState, t);
	}

	private bool waitInGame;

	/// <summary>
	/// Lights at most one hint, in priority order: free spin, then ticket, then 2500 stars;
	/// lightButton needs at least three entries.
	/// </summary>
	public void CheckLightButton(){
		// Reset Stage All
		for (int i = 0; i < lightButton.Length; i++)
		{
			lightButton[i].SetActive(false);
		}

		// Check
		if(buttonClaim.gameObject.activeInHierarchy == true){
			lightButton[0].SetActive(true);
		}else if(GameUnit.Instance.SpinTicketNumber>0){
			lightButton[1].SetActive(true);
		}else if(GameUnit.Instance.StarNumber>=2500){
			lightButton[2].SetActive(true);
		}
	}

	// Call from off button navigation MainMenu
	public void HandleSliderSwitchLuckyWheelUp(){		
		// The switch counts only when released at 0.89 or more; otherwise it slides back to 0 at
		// 10 units per second (speed-based), regardless of time scale.
		if(uiSliderSwitchLuckyWheel.value >= 0.89f){
			if(!runWheel){			
				// run free spin
				if(buttonClaim.gameObject.activeInHierarchy == true){
					// Same payment order as CheckLightButton, so the lit hint shows what the
					// switch will spend.
					GetFreeWheel();
				}else if(GameUnit.Instance.SpinTicketNumber>0){
					// Minus tickets					
					GameUnit.Instance.MinusSpinTicket(1);
					// Effect Ticket
					effectTicket.SetActive(true);
					Timing.CallDelayed(1.2f, ()=>{
						effectTicket.SetActive(false);
					});

					// run wheel
					RunWheel();

					// Notify button
					CheckNotify();
				}else if(GameUnit.Instance.StarNumber>=2500){
					// Minus Stars
					GameUnit.Instance.MinusStar(2500);
					// Run Wheel
					RunWheel();

					FirebaseLogger.LogButtonClick("Menu", "Buy_Lucky_Wheel_By_Star");
				}else{
					// Open popup
					popupNotEnoughMoney.SwitchVisibility();

					// Off lock value
					uiSliderSwitchLuckyWheel.DOValue(0f, 10f).SetUpdate(true).SetSpeedBased();
				}			
			}
		}else{
			// Reset slider
			uiSliderSwitchLuckyWheel.DOValue(0f, 10f).SetUpdate(true).SetSpeedBased();
		}
		// Logged on every release, whether or not a spin started.
		FirebaseLogger.LogButtonClick("Menu", "Use_Switch_Run_Lucky_Wheel_Auto");
	}

	// Purchase
	public void PurchaseTicket(){
		PersistentSingleton<IAPController>.Instance.Purchase("packagecombo_spinticket1", callbackIAP);
		PlaySoundClick();
	}

	#region Panel In Game
	public void ClosePopupLuckySpin(){		
		if (!runWheel)
		{	
			// Closing is refused while the wheel spins.
			ZUIManager.Instance.ClosePopup();
		}
	}	

	void HandleNumberTicket()
	{
		txtNumberTicketSpin.text = "x" + GameUnit.Instance.SpinTicketNumber;
	}

	public void SpendStarWheel()
	{
		if(!runWheel){
			// Costs 2500 stars, the same amount the switch and CheckLightButton test for.
			if(GameUnit.Instance.StarNumber>=2500){
				// Minus Stars
				GameUnit.Instance.MinusStar(2500);
				// Run Wheel
				RunWheel();

				FirebaseLogger.LogButtonClick("Menu", "Buy_Lucky_Wheel_By_Star");
			}else{
				popupNotEnoughMoney.SwitchVisibility();
			}
		}
		PlaySoundClick();
	}

	public void TicketWheel()
	{
		if(!runWheel){
			if(GameUnit.Instance.SpinTicketNumber>0){
				// Minus tickets					
				GameUnit.Instance.MinusSpinTicket(1);
				// Effect Ticket
				effectTicket.SetActive(true);
				Timing.CallDelayed(1.2f, ()=>{
					effectTicket.SetActive(false);
				});

				// run wheel
				RunWheel();	

				// Check Notify		
				CheckNotify();				
			}else{
				popupNotEnoughTicket.SwitchVisibility();
			}
		}

		PlaySoundClick();
	}

	/// <summary>
	/// Unlike CheckLightButton, stars do not count here; only a free spin or at least one ticket
	/// keeps the notification on.
	/// </summary>
	private void CheckNotify()
	{
		// Notify while a free wheel or tickets are available
		if(buttonClaim.gameObject.activeInHierarchy == true){
			NotificationUIAuto.instance.objNotifySpin.SetActive(true);
		}else if(GameUnit.Instance.SpinTicketNumber>0){
			NotificationUIAuto.instance.objNotifySpin.SetActive(true);
		}else{
			NotificationUIAuto.instance.objNotifySpin.SetActive(false);
		}
	}
	
	#endregion

	public void ClosePopupEnoughMoneyAndOpenShop(){
		// Off and Open
		popupNotEnoughMoney.SwitchVisibility();

		ClosePopUp();
		Timing.CallDelayed(0.01f, ()=>{
			UpgradeSystem.Instance.popupChooseScript.ButtonAddStar();
		});
		PlaySoundClick();
	}

	void Update()
	{
		
		// Escape closes the not-enough-stars popup first, otherwise the not-enough-tickets popup,
		// and is ignored while spinning.
		if (Input.GetButtonDown("Cancel") && !runWheel)
		{
			if (popupNotEnoughMoney.gameObject.activeInHierarchy)
			{
				popupNotEnoughMoney.SwitchVisibility();
				ClosePopUp();
			}else if (popupNotEnoughTicket.gameObject.activeInHierarchy)
			{
				popupNotEnoughTicket.SwitchVisibility();
				ClosePopUp();
			}
		}

		if (keyFirstOpen.Equals(1))
		{
			timer = TimerLuckyWheelFree.instance.timer;
			if (timer.TotalSeconds > 0)
			{
				// While spinning, the digits are left to the scramble tween started in RunWheel.
				if(!runWheel){
					// E.g. 4 min 7 s gives minT [0,4] and secondT [0,7], shown as 04:07.
					minT = DigitArr(timer.Minutes);
					secondT = DigitArr(timer.Seconds);

					// Text gameobject Timer
					txtTime[0].text = minT[0].ToString();
					txtTime[1].text = minT[1].ToString();
				
					txtTime[2].text = secondT[0].ToString();
					txtTime[3].text = secondT[1].ToString();
				}
			}
		}
	}
	/// <summary>
	/// Splits 0–99 into two digits, tens first: 7 collects [7], pads to [7,0] and reverses to
	/// [0,7]; 42 gives [4,2]; 0 returns [0,0]. TimeSpan Minutes and Seconds are each 0–59, so two
	/// digits always suffice and any hours part is not shown.
	/// </summary>
	int[] DigitArr(int n)
	{
		if (n.Equals(0))
		{
			return new int[2];
		}
		digits.Clear();

		while (n != 0)
		{
			digits.Add(n % 10);
			n /= 10;
		}
		if (digits.Count < 2)
		{
			digits.Add(0);
		}
		int[] result = digits.ToArray();
		Array.Reverse(result);
		return result;
	}

	/// <summary>
	/// Callers check runWheel and pay before calling. Besides starting the round, it scrambles the
	/// digits to dashes, speeds the skeleton graphic to time scale 5, hides the switch while
	/// tweening it to 1, locks navigation and Escape, and ends the tutorial.
	/// </summary>
	void RunWheel(){
		for (int i = 0; i < txtTime.Length; i++)
		{
			txtTime[i].DOText("-", 3.75f, false, ScrambleMode.Numerals);
		}
		// Run Wheel Socket
		DOTween.To(()=> skeGraphicDenSang.timeScale, x=> skeGraphicDenSang.timeScale = x, 5f, 0.55f);
		// Off Slider Switch
		uiSliderSwitchLuckyWheel.gameObject.SetActive(false);
		// Start At Max value
		uiSliderSwitchLuckyWheel.DOValue(1f, 10f).SetUpdate(true).SetSpeedBased();

		// Lock Interaction
		lockNavigationObj.SetActive(true);

		// Run Wheel
		wheelGame.StartRound();
		runWheel = true;
		// And do not let back escape.
		ZUIManager.Instance.EscIsBack = false;

		// Off Tutorial
		PlayerPrefs.SetInt("TutorialLuckyWheel", 1);
		tutorialObj.SetActive(false);
		// Runs after the caller has spent its ticket or stars, so the hints reflect the new
		// balance.
		CheckLightButton();
		FirebaseLogger.LogButtonClick("Menu", "Open_Lucky_Wheel");
	}

	/// <summary>
	/// Must be called when the wheel ends. It reverses the lock animation and eases the switch back
	/// to 0 and the skeleton speed back to 1. Only after 0.3 s does it clear runWheel, restore
	/// Escape and show the switch, so no new spin can start before then.
	/// </summary>
	public void WheelStop(){
		// Off Lock Interaction Navigation Event
		lockNavigationObj.GetComponent<DOTweenAnimation>().DOPlayBackwards();
		// Off Wheel Socket
		// Turn value to start. (Turn Off)
		uiSliderSwitchLuckyWheel.DOValue(0f, 6.5f).SetUpdate(true).SetSpeedBased();
		DOTween.To(()=> skeGraphicDenSang.timeScale, x=> skeGraphicDenSang.timeScale = x, 1f, 0.31f);
		Timing.CallDelayed(0.3f, ()=>{
			// change to off value
			uiSliderSwitchLuckyWheel.DOValue(0f,0f);
			uiSliderSwitchLuckyWheel.gameObject.SetActive(true);
			// Allow escape or back
			ZUIManager.Instance.EscIsBack = true;
			// Turn off auto wheel
			runWheel = false;

			// Off Lock Interaction Navigation Event
			lockNavigationObj.SetActive(false);
		});
	}

	#region Popup
	public void OpenPopUp(){
		// Lock escape or back
		ZUIManager.Instance.EscIsBack = false;
	}

	public void ClosePopUp(){
		// The 0.03 s delay keeps EscIsBack false for the rest of the frame in which Update handled
		// Escape.
		Timing.CallDelayed(0.03f, ()=>{
			// Off Lock escape or back
			ZUIManager.Instance.EscIsBack = true;
		});

		// Sound click
		PlaySoundClick();
	}
	#endregion

	UnityAction OnClickReward(int index)
	{
		return () =>
		{
			ClaimReward(index);
		};
	}

	// Turn on Button claim FreeWheel.	
	void OnCanClaim()
	{
		// Ignored until OnInitialize has succeeded and set waitInGame.
		if (waitInGame)
		{
			// Set Time "--"
			for (int i = 0; i < txtTime.Length; i++)
			{
				txtTime[i].DOText("-", 2f, false, ScrambleMode.Numerals);
			}
			buttonClaim.gameObject.SetActive(true);
			// A new free spin also re-enables the ad spin.
			ClientDataCache.ActiveWatchAdsFree = 0;
			CheckActiveButtonViewAdsWheel();

			// Force Active Notifi
			NotificationUIAuto.instance.objNotifySpin.SetActive(true);
			CheckLightButton();
		}
	}


	void OnInitialize(bool error, string errorMessage)
	{
		// On error nothing changes: the buttons stay hidden from DefaultUI and waitInGame stays
		// false, so OnCanClaim does nothing.
		if (!error)
		{
			if (keyFirstOpen.Equals(0))
			{
				for (int i = 0; i < txtTime.Length; i++)
				{
					txtTime[i].text = "-";
				}
				buttonClaim.gameObject.SetActive(true);
				ClientDataCache.ActiveWatchAdsFree = 0;
				CheckActiveButtonViewAdsWheel();
			}
			else
			{
				var timerRunOut = TimerLuckyWheelFree.instance.timer;
				if (timerRunOut.TotalSeconds > 0)
				{
					// The cooldown is still running: keep canClaim false and restore the ad button
					// from the stored flag.
					TimerLuckyWheelFree.instance.ResetCoolDown();

					// State show want view ads wheel
					CheckActiveButtonViewAdsWheel();
				}
				else
				{
					// The cooldown ran out while away. onInitialize is raised before
					// TimerLuckyWheelFree starts its per-frame update, so canClaim is set here and
					// onCanClaim is not raised for this expiry.
					TimerLuckyWheelFree.instance.CanClaimTimed();
					for (int i = 0; i < txtTime.Length; i++)
					{
						txtTime[i].text = "-";
					}
					buttonClaim.gameObject.SetActive(true);
					ClientDataCache.ActiveWatchAdsFree = 0;
					// State show want view ads wheel
					CheckActiveButtonViewAdsWheel();

					// Force Active Notifi
					NotificationUIAuto.instance.objNotifySpin.SetActive(true);
				}
			}

			CheckLightButton();
			waitInGame = true;
		}
	}

	private void CheckActiveButtonViewAdsWheel()
	{
		// The ad button always becomes visible; it is clickable only while ActiveWatchAdsFree is
		// 0.
		btnWatchAdsWheel.gameObject.SetActive(true);
		if (ClientDataCache.ActiveWatchAdsFree == 0)
		{
			btnWatchAdsWheel.interactable = true;
		}
		else
		{
			btnWatchAdsWheel.interactable = false;
		}
	}

	private void DefaultUI()
	{
		buttonClaim.gameObject.SetActive(false);
		btnWatchAdsWheel.gameObject.SetActive(false);
		btnWatchAdsWheel.interactable = false;
	}
}
