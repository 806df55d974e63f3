/*
 * Drives the lucky box screen for normal and epic boxes. A box can be opened from a ticket, with
 * 4000 stars, with 200 gems, or after a rewarded ad, and each path plays the box animation before
 * toggling the reward panel. Ticket counts come from GameUnit and its update events, and they
 * switch each box between its free-open button and its popup button. The class also follows
 * TimerLuckyBox, granting a free normal box when the cooldown ends and showing the remaining time
 * as four digits. A separate ad cooldown runs through TimerCoolDown and is saved on pause and
 * destroy. Subscriptions made in OnEnable are removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Elite.Data;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using NiobiumStudios;
using ZenveZa;
using NewUI;
using DG.Tweening;
using Spine.Unity;
using Random = UnityEngine.Random;

public class TimerLuckyBoxInterface : SgkSingleton<TimerLuckyBoxInterface>
{
    public DataLuckyBoxManager data;
    public GameObject groupLuckyBox;
    
    [Header("Panel Popup")]
    public GameObject panelNotEnoughMoney;
    public GameObject panelNormalBox;
    public GameObject panelEpicBox;

    [Header("Panel Reward Popup")]
    public UIElementsGroup panelRewardLuckyBox;



    [Header("UI - Canvas")]

    public Text txtNumberFreeNormalBox;
    public Button btnOpenNormalBoxFree;
    public Button btnOpenPopupNormalBox;
    public Button btnViewAdsFreeNormalBox;
    public Text txtNumberFreeEpicBox;
    public Button btnOpenEpicBoxFree;
    public Button btnOpenPopupEpicBox;
    /// <summary>
    /// Set in Awake from the free-open buttons and invoked by the star, gem and ad paths, so those
    /// paths run the same listeners as the free buttons.
    /// </summary>
    UnityEvent eventOnClickNormalBox;
    UnityEvent eventOnClickEpicBox;
    UnityAction rewardedAdsCompleted;
    /// <summary>
    /// The PlayerPrefs key under which TimerCoolDown stores the ad cooldown.
    /// </summary>
    static string keyPrefTimeAdsFreeNormalBox = "WaitTimeFreeAdsNormalBox";
    [Header("Timer Text")]
    public Text txtTimerAdsNormalBox;
    public SkeletonGraphic skeBoxNormal;
    public SkeletonGraphic skeEpicNormal;
    /// <summary>
    /// While true, opening a box from a ticket is ignored.
    /// </summary>
    public static bool runUnboxing;
    static string txtFreeBox = "x";

    public UnityAction<string> callbackIAP;

    /// <summary>
    /// These mirror GameUnit's ticket counts and are refreshed by UpdateNumberLuckyBoxBoth.
    /// </summary>
    public int numberFreeNormal = 0;
    public int numberFreeEpic = 0;
    /// <summary>
    /// Stays 0 until the first normal box is opened from a ticket, then becomes 1 and is persisted.
    /// It gates the countdown digits in Update and the cooldown handling in OnInitialize.
    /// </summary>
    int keyFirstOpen = 0;
    [HideInInspector]
    public int[] probabilityNormalBox;
    [HideInInspector]
    public int[] probabilityEpicBox;
    /// <summary>
    /// True while the ad cooldown is running; the ad button stays disabled for that time.
    /// </summary>
    bool ViewAdsFreeNormalBox = false;
    public ParticleSystem effectLuckyNornal;
    public ParticleSystem effectLuckyEpic;

    /// <summary>
    /// This is overwritten from the sheet in SetupTimerAdsFreeNormalBox, so the inspector value is
    /// not used at runtime.
    /// </summary>
    [Range(0, 3600)]
    public int timeWaitViewAdsFreeNormalBox;
    TimeSpan timeOpenAdsFreeNormalBox;

    TimeSpan timer;
    public static bool lockBackOnInterface;
    /// <summary>
    /// These buffers are reused every frame by the countdown display.
    /// </summary>
    int[] minT = new int[2];
    int[] secondT = new int[2];
    List<int> digits = new List<int>();
    string formatFreeWatchAds = "{0:D2}:{1:D2}";
    string formatFirstOpen = "{0:D2}:{1:D2} FREE";
    string formatNull = "-";
    public Text[] txtDigitFreeLuckyBoxNormal;
    /// <summary>
    /// Set after the first onCanClaim, or by OnInitialize; from then on each onCanClaim grants a
    /// box.
    /// </summary>
    bool waitInGame;
    protected override void Awake()
    {
        base.Awake();
        eventOnClickNormalBox = btnOpenNormalBoxFree.GetComponent<Button>().onClick;
        eventOnClickEpicBox = btnOpenEpicBoxFree.GetComponent<Button>().onClick;
        // DefaultUI hides every box button until a count refresh shows one button of each pair,
        // and the weights are copied before any pick can use them.
        DefaultUI();
        GetAllProbalilityStoreDataReward();
        keyFirstOpen = PlayerPrefs.GetInt("FirstOpenLuckyBox");
        SetupTimerAdsFreeNormalBox();
        rewardedAdsCompleted += OnRewardedCompleted;
    }
    void OnRewardedCompleted()
    {
        ViewAdsFreeNormalBox = true;
        // Starts the ad cooldown from the full wait time.
        timeOpenAdsFreeNormalBox = TimerCoolDown.Instance.AddTime(timeWaitViewAdsFreeNormalBox);
        btnViewAdsFreeNormalBox.interactable = false;
        ClosePopup();
        // From here on, the ad reward opens the box the same way as a star purchase.
        panelNormalBox.GetComponent<UIElementsGroup>().ChangeVisibility(false, false);
        eventOnClickNormalBox.Invoke();
        ActiveNormalBox();
    }
    void SetupTimerAdsFreeNormalBox()
    {
        timeWaitViewAdsFreeNormalBox = (int)LuckyBoxSheet.Get(0).timeAdsCooldown;
        // Restores the remaining ad cooldown saved under the key; zero or less means an ad can be
        // watched now.
        timeOpenAdsFreeNormalBox = TimerCoolDown.Instance.CreateTimerFirstOpen(keyPrefTimeAdsFreeNormalBox, timeWaitViewAdsFreeNormalBox);

        if (timeOpenAdsFreeNormalBox.TotalSeconds <= 0)
        {
            txtTimerAdsNormalBox.text = string.Empty;
            ViewAdsFreeNormalBox = false;
            btnViewAdsFreeNormalBox.interactable = true;
        }
        else
        {
            ViewAdsFreeNormalBox = true;
            btnViewAdsFreeNormalBox.interactable = false;
        }
    }

    public void PlaySoundClick()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    /// <summary>
    /// A zero count shows the popup (buy) button, and any other count shows the free-open button.
    /// </summary>
    public void UpdateNumberLuckyBoxBoth()
    {
        numberFreeNormal = GameUnit.Instance.NormalBoxTicketNumber;
        numberFreeEpic = GameUnit.Instance.EpicBoxTicketNumber;
        ChangeTextNumberFreeBox();
        CheckNormalBox();
        CheckEpicBox();
    }

    /// <summary>
    /// One weight is stored per data entry in the same order, so an index picked from these arrays
    /// maps straight back to dataNormalBox or dataEpicBox.
    /// </summary>
    void GetAllProbalilityStoreDataReward()
    {
        int lenNormalBox = data.dataNormalBox.Length;
        int lenEpicBox = data.dataEpicBox.Length;
        probabilityNormalBox = new int[lenNormalBox];
        probabilityEpicBox = new int[lenEpicBox];
        for (int i = 0; i < lenNormalBox; i++)
        {
            probabilityNormalBox[i] = data.dataNormalBox[i].probability;
        }
        for (int i = 0; i < lenEpicBox; i++)
        {
            probabilityEpicBox[i] = data.dataEpicBox[i].probability;
        }
    }

    public int GetKeyStoreNormalBox()
    {
        return GetRandomRewardLuckyBox(probabilityNormalBox);
    }
    public int GetKeyStoreEpicBox()
    {
        return GetRandomRewardLuckyBox(probabilityEpicBox);
    }

    public Sprite GetSpriteFromDataReward(DataLuckyBoxManager.LuckyBoxRewardData.SpinReward key)
    {
        switch (key)
        {
            case DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.Stars:
                return data.sprStars;
            case DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.Gems:
                return data.sprGems;
            case DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.Magnetic:
                return data.sprMagnetic;
            case DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.HP:
                return data.sprHP;
            case DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.DoubleStar:
                return data.sprDoubleStar;
            case DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.Drone:
                return data.sprDrone;
            case DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.NormalBox:
                return data.sprNormalBox;
            default:
                return null;
        }
    }

    /// <summary>
    /// Weighted pick that returns an index into weights. Example: weights {1,3} give index 0 for
    /// rolls 0, or index 1 for rolls 1 to 3, so index 1 comes up 75% of the time. Any weight of
    /// zero or less throws.
    /// </summary>
    int GetRandomRewardLuckyBox(int[] weights)
    {
        int weightSum = 0;
        int count = weights.Length;
        for (int i = 0; i < count; i++)
        {
            if (weights[i] <= 0)
                throw new ArgumentException("Chưa có bộ giá trị để tính xác suất");
            else
                weightSum += weights[i];
        }
        // Next's upper bound is exclusive, so the roll lies in 0 to weightSum-1 and is always
        // below the final running sum when weights is non-empty.
        int roll = new System.Random().Next(0, weightSum);
        int runningSum = 0;
        for (int i = 0; i < count; i++)
        {
            if (roll < (runningSum = runningSum + weights[i]))
                return i;
        }
        // Reached only when weights is empty.
        return -1;
    }

    void ChangeTextNumberFreeBox()
    {
        // For example, 3 normal tickets show as "x3".
        txtNumberFreeNormalBox.text = txtFreeBox + numberFreeNormal;
        txtNumberFreeEpicBox.text = txtFreeBox + numberFreeEpic;
    }

    public void OnClickViewAdsGetFreeNormalBox()
    {
        // An ad is requested only while no ad cooldown is running; the click sound plays either
        // way.
        if (ViewAdsFreeNormalBox == false)
        {
            IronSourceManager.Instance.ShowRewardedAds(rewardedAdsCompleted);
            FirebaseLogger.LogButtonClick("Menu", "Open_Watch_Video_Lucky_Box");
        }
        PlaySoundClick();
    }
    public void OnClickBuyNormalBoxByStars()
    {
        // If the player has too few stars, the not-enough-money panel is toggled and nothing is
        // spent.
        if (GameUnit.Instance.StarNumber >= 4000)
        {
            GameUnit.Instance.MinusStar(4000);
            ClosePopup();
            panelNormalBox.GetComponent<UIElementsGroup>().ChangeVisibility(false, false);
            eventOnClickNormalBox.Invoke();
            ActiveNormalBox();
            FirebaseLogger.LogButtonClick("Menu", "Buy_Normal_Box_By_Star");
        }
        else panelNotEnoughMoney.GetComponent<UIElementsGroup>().SwitchVisibility();
        PlaySoundClick();
    }
    public void OnClickBuyEpicBoxByGems()
    {
        // Gems are checked and spent the same way as stars, but the epic panel is toggled rather
        // than hidden outright.
        if (GameUnit.Instance.GemNumber >= 200)
        {
            GameUnit.Instance.MinusGem(200);
            ClosePopup();
            panelEpicBox.GetComponent<UIElementsGroup>().SwitchVisibility();
            eventOnClickEpicBox.Invoke();
            ActiveEpicBox();
            FirebaseLogger.LogButtonClick("Menu", "Buy_Epic_Box_By_Gem");
        }
        else panelNotEnoughMoney.GetComponent<UIElementsGroup>().SwitchVisibility();
        PlaySoundClick();
    }
    public void OnClickNormalBox()
    {
        // The unbraced nested if means the click sound plays even when no box opens.
        if (runUnboxing == false)
            if (numberFreeNormal > 0)
            {
                GameUnit.Instance.MinusNormalBox(1);
                ActiveNormalBox();
                FirebaseLogger.LogButtonClick("Menu", "Open_Lucky_Normal_Box");
                // The first ticket opening persists the flag, which starts the countdown digits in
                // Update from then on.
                if (keyFirstOpen.Equals(0))
                {
                    PlayerPrefs.SetInt("FirstOpenLuckyBox", 1);
                    keyFirstOpen = 1;
                }
            }
        PlaySoundClick();
    }

    public void OnClickEpicBox()
    {
        if (runUnboxing == false)
        {
            if (numberFreeEpic > 0)
            {
                GameUnit.Instance.MinusEpicBox(1);
                ActiveEpicBox();
                FirebaseLogger.LogButtonClick("Menu", "Open_Lucky_Epic_Box");
            }
        }
        PlaySoundClick();
    }

    void ActiveNormalBox()
    {
        // This static is set to 0 here and to 1 in ActiveEpicBox, to mark which kind of box was
        // opened.
        LuckyBoxRewardUI.keyOpenLuckyBox = 0;
        skeBoxNormal.AnimationState.SetAnimation(0, "rung_hopxanh", false);
        skeBoxNormal.AnimationState.AddAnimation(0, "open_hopxanh", false, 0);

        // The reward panel is toggled after a fixed 1.1 s delay, not when the queued shake and
        // open animations on track 0 finish.
        DOVirtual.DelayedCall(1.1f, () =>
        {
            effectLuckyNornal.Play(true);
            panelRewardLuckyBox.SwitchVisibility();
        });
    }

    void ActiveEpicBox()
    {
        LuckyBoxRewardUI.keyOpenLuckyBox = 1;
        // The epic box plays the same sequence on track 1 of its own skeleton.
        skeEpicNormal.AnimationState.SetAnimation(1, "rung_hopvang", false);
        skeEpicNormal.AnimationState.AddAnimation(1, "open_hopvang", false, 0);
        
        DOVirtual.DelayedCall(1.1f, () =>
        {
            effectLuckyEpic.Play(true);
            panelRewardLuckyBox.SwitchVisibility();
        });
    }

    /// <summary>
    /// timer is the copy Update refreshes, and it stays zero until the first refresh. With the
    /// cooldown over and no normal tickets left, this sets the flag to 1 and claims index 0, which
    /// restarts TimerLuckyBox's cooldown.
    /// </summary>
    public void CheckNormalBoxFreeZero()
    {
        if (timer.TotalSeconds <= 0 && numberFreeNormal.Equals(0))
        {
            PlayerPrefs.SetInt("CHECK_TIME_END_LUCKY_BOX", 1);
            ClaimReward(0);
        }
    }

    [Sirenix.OdinInspector.Button]
    void AddOne()
    {
        // An inspector button that adds one ticket of each kind through GameUnit.
        AddNumberNormalBox(1);
        AddNumberEpicBox(1);
    }

    void AddNumberNormalBox(int value)
    {
        GameUnit.Instance.AddNormalBox(value);
        FirebaseLogger.LogButtonClick("Menu", "Buy_Lucky_Normal_Box");
    }

    void AddNumberEpicBox(int value)
    {
        GameUnit.Instance.AddEpicBox(value);
        CheckEpicBox();
        FirebaseLogger.LogButtonClick("Menu", "Buy_Lucky_Epic_Box");
    }

    public void OpenPopUp()
    {
        // Esc-as-back is turned off while a popup is open; ClosePopup turns it back on after 0.03
        // s instead of at once.
        ZUIManager.Instance.EscIsBack = false;
    }
    public void ClosePopup()
    {
        LeanTween.delayedCall(0.03f, () => { ZUIManager.Instance.EscIsBack = true; });
    }
    public void ClosePopupEnoughMoneyAndOpenShop()
    {
        // Which panel was open is read before both panels are hidden, because hiding changes
        // activeInHierarchy. An open epic panel leads to the gem shop, otherwise the star shop.
        int activeEpicBox = 0;
        if (panelEpicBox.activeInHierarchy)
            activeEpicBox = 1;
        panelNormalBox.GetComponent<UIElementsGroup>().ChangeVisibility(false, false);
        panelEpicBox.GetComponent<UIElementsGroup>().ChangeVisibility(false, false);
        panelNotEnoughMoney.GetComponent<UIElementsGroup>().SwitchVisibility();
        ClosePopup();
        if (activeEpicBox == 0) LeanTween.delayedCall(0.01f, () => { UpgradeSystem.Instance.popupChooseScript.ButtonAddStar(); });
        else LeanTween.delayedCall(0.01f, () => { UpgradeSystem.Instance.popupChooseScript.ButtonAddGem(); });
    }

    #region Purchase
    private void OnEnable()
    {
        callbackIAP += OnPurchaseCompleted;
        TimerLuckyBox.onCanClaim += OnCanClaim;
        DailyRewardsCore<TimerLuckyBox>.onInitialize += OnInitialize;
        GameUnit.NormalBoxTicketUpdateSuccess += HandleUpdateNormalBox;
        GameUnit.EpicBoxTicketUpdateSuccess += HandleUpdateEpicBox;
    }

    private void OnPurchaseCompleted(string productID)
    {       
        // Every purchase is tracked, but closing the popup and the extra log happen only for the
        // two box products while the lucky box group is visible.
        LogAppsFlyerAndFacebook.TrackAppflyerPurchase(productID);
        LogAppsFlyerAndFacebook.TrackFacebookPurchase(productID);
        if (groupLuckyBox.activeInHierarchy)
            switch (productID)
            {
                case "packagecombo_normalbox1":
                    ClosePopup();
                    FirebaseLogger.LogButtonClick("Menu", "Buy_Lucky_Normal_Box");                    
                    break;
                case "packagecombo_epicbox1":
                    ClosePopup();
                    FirebaseLogger.LogButtonClick("Menu", "Buy_Lucky_Epic_Box");                 
                    break;
                default:
                    break;
            }       
    }

    private void OnDisable()
    {
        callbackIAP -= OnPurchaseCompleted;
        TimerLuckyBox.onCanClaim -= OnCanClaim;
        DailyRewardsCore<TimerLuckyBox>.onInitialize -= OnInitialize;
        GameUnit.NormalBoxTicketUpdateSuccess -= HandleUpdateNormalBox;
        GameUnit.EpicBoxTicketUpdateSuccess -= HandleUpdateEpicBox;
    }

    public void PurchaseLuckyBoxNormal()
    {
        // callbackIAP is passed on; OnEnable subscribed it to OnPurchaseCompleted.
        IAPController.Instance.Purchase("packagecombo_normalbox1", callbackIAP);
        PlaySoundClick();
    }
    public void PurchaseLuckyBoxEpic()
    {
        IAPController.Instance.Purchase("packagecombo_epicbox1", callbackIAP);
        PlaySoundClick();
    }
    #endregion
    #region Handle Update
    /// <summary>
    /// A change in normal tickets refreshes both counts, may restart the cooldown when none are
    /// left, and hides the normal panel.
    /// </summary>
    void HandleUpdateNormalBox()
    {
        UpdateNumberLuckyBoxBoth();
        CheckNormalBoxFreeZero();
        panelNormalBox.GetComponent<UIElementsGroup>().ChangeVisibility(false, false);
    }
    void HandleUpdateEpicBox()
    {
        UpdateNumberLuckyBoxBoth();
        panelEpicBox.GetComponent<UIElementsGroup>().ChangeVisibility(false, false);
    }
    #endregion

    void Update()
    {
        // Escape closes at most one panel per press, checking not-enough-money first, then normal,
        // then epic.
        if (groupLuckyBox.gameObject.activeInHierarchy && !lockBackOnInterface)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (panelNotEnoughMoney.activeInHierarchy)
                {
                    panelNotEnoughMoney.GetComponent<UIElementsGroup>().SwitchVisibility();
                    ClosePopup();
                }
                else if (panelNormalBox.activeInHierarchy)
                {
                    panelNormalBox.GetComponent<UIElementsGroup>().SwitchVisibility();
                    ClosePopup();
                }
                else if (panelEpicBox.activeInHierarchy)
                {
                    panelEpicBox.GetComponent<UIElementsGroup>().SwitchVisibility();
                    ClosePopup();
                }
            }
        }
        if (ViewAdsFreeNormalBox)
        {
            // The ad cooldown counts down even while the group is hidden. The text and button
            // change only while it is visible, so an expired cooldown re-enables the button the
            // first frame the group is shown.
            timeOpenAdsFreeNormalBox = timeOpenAdsFreeNormalBox.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
            if (groupLuckyBox.gameObject.activeInHierarchy)
            {
                // Only Minutes and Seconds are shown, so 1 h 5 min 30 s would read "05:30".
                txtTimerAdsNormalBox.text = string.Format(formatFreeWatchAds, timeOpenAdsFreeNormalBox.Minutes, timeOpenAdsFreeNormalBox.Seconds);
                if (timeOpenAdsFreeNormalBox.TotalSeconds <= 0)
                {
                    txtTimerAdsNormalBox.text = string.Empty;
                    ViewAdsFreeNormalBox = false;
                    btnViewAdsFreeNormalBox.interactable = true;
                }
            }
        }
        // After the first opening, TimerLuckyBox's timer is copied each frame while the group is
        // visible and shown as four digits, or as dashes once it runs out.
        if (keyFirstOpen.Equals(1) && groupLuckyBox.gameObject.activeInHierarchy)
        {
            timer = TimerLuckyBox.instance.timer;
            if (timer.TotalSeconds > 0)
            {
                // Example: 7 min 42 s gives DigitArr(7) = {0,7} and DigitArr(42) = {4,2}, shown as
                // 0 7 4 2.
                minT = DigitArr(timer.Minutes);
                secondT = DigitArr(timer.Seconds);
                txtDigitFreeLuckyBoxNormal[0].text = minT[0].ToString();
                txtDigitFreeLuckyBoxNormal[1].text = minT[1].ToString();
                txtDigitFreeLuckyBoxNormal[2].text = secondT[0].ToString();
                txtDigitFreeLuckyBoxNormal[3].text = secondT[1].ToString();
            }
            else
            {
                txtDigitFreeLuckyBoxNormal[0].text = formatNull;
                txtDigitFreeLuckyBoxNormal[1].text = formatNull;
                txtDigitFreeLuckyBoxNormal[2].text = formatNull;
                txtDigitFreeLuckyBoxNormal[3].text = formatNull;
            }
        }
    }

    void OnDestroy()
    {
        // Saves the remaining ad cooldown so SetupTimerAdsFreeNormalBox can restore it on the next
        // start.
        TimerCoolDown.Instance.SaveTime(keyPrefTimeAdsFreeNormalBox, timeOpenAdsFreeNormalBox, timeWaitViewAdsFreeNormalBox);
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            TimerCoolDown.Instance.SaveTime(keyPrefTimeAdsFreeNormalBox, timeOpenAdsFreeNormalBox, timeWaitViewAdsFreeNormalBox);
        }
    }
    /// <summary>
    /// Digits are collected least significant first and then reversed. Zero returns {0,0}, and one
    /// digit gets a leading 0, so 7 becomes {0,7}; inputs here are 0 to 59, so the result always
    /// has two entries.
    /// </summary>
    int[] DigitArr(int n)
    {
        if (n == 0) return new int[2];
        digits.Clear();
        for (; n != 0; n /= 10)
            digits.Add(n % 10);
        if (digits.Count < 2)
            digits.Add(0);
        int[] result = digits.ToArray();
        Array.Reverse(result);
        return result;
    }
    /// <summary>
    /// Wraps ClaimReward for a fixed index as a UnityAction.
    /// </summary>
    UnityAction OnClickReward(int index)
    {
        return () => ClaimReward(index);
    }

    [Sirenix.OdinInspector.Button]
    public void OnResetClick()
    {
        TimerLuckyBox.instance.Reset();
    }
    /// <summary>
    /// Restarts the cooldown through TimerLuckyBox, then updates the normal buttons from the
    /// current ticket count.
    /// </summary>
    void ClaimReward(int index)
    {
        TimerLuckyBox.instance.ClaimReward(index);
        CheckNormalBox();
    }
    private void OnCanClaim()
    {
        // Until the first normal box is opened, the timer's first onCanClaim (at its start) is
        // skipped; after that each one grants a box and clears the flag OnInitialize reads.
        if (waitInGame)
        {
            txtDigitFreeLuckyBoxNormal[0].text = formatNull;
            txtDigitFreeLuckyBoxNormal[1].text = formatNull;
            txtDigitFreeLuckyBoxNormal[2].text = formatNull;
            txtDigitFreeLuckyBoxNormal[3].text = formatNull;
            GameUnit.Instance.AddNormalBox(1);
            ChangeTextNumberFreeBox();
            CheckNormalBox();
            PlayerPrefs.SetInt("CHECK_TIME_END_LUCKY_BOX", 0);
        }
        waitInGame = true;
    }
    void CheckNormalBox()
    {
        if (numberFreeNormal.Equals(0))
        {
            btnOpenNormalBoxFree.gameObject.SetActive(false);
            btnOpenPopupNormalBox.gameObject.SetActive(true);
        }
        else
        {
            btnOpenNormalBoxFree.gameObject.SetActive(true);
            btnOpenPopupNormalBox.gameObject.SetActive(false);
        }
    }
    void CheckEpicBox()
    {
        if (numberFreeEpic.Equals(0))
        {
            btnOpenEpicBoxFree.gameObject.SetActive(false);
            btnOpenPopupEpicBox.gameObject.SetActive(true);
        }
        else
        {
            btnOpenEpicBoxFree.gameObject.SetActive(true);
            btnOpenPopupEpicBox.gameObject.SetActive(false);
        }
    }
    private void OnInitialize(bool error, string errorMessage)
    {
        // On an error, nothing is changed.
        if (!error)
        {
            if (keyFirstOpen.Equals(1))
            {
                // After the first opening, any later onCanClaim grants a box. A running cooldown
                // keeps counting via ResetCoolDown.
                waitInGame = true;
                TimeSpan timer = TimerLuckyBox.instance.timer;
                if (timer.TotalSeconds > 0)
                {
                    TimerLuckyBox.instance.ResetCoolDown();
                }
                else
                {
                    // An expired cooldown is marked claimable without raising onCanClaim. One box
                    // is granted only if the flag is 1 (1 when missing), and the flag is then set
                    // to 0 so a restart does not grant it again.
                    TimerLuckyBox.instance.CanClaimTimed();
                    if (PlayerPrefs.GetInt("CHECK_TIME_END_LUCKY_BOX", 1).Equals(1))
                    {
                        PlayerPrefs.SetInt("CHECK_TIME_END_LUCKY_BOX", 0);
                        GameUnit.Instance.AddNormalBox(1);
                    }
                }
            }
            txtDigitFreeLuckyBoxNormal[0].text = formatNull;
            txtDigitFreeLuckyBoxNormal[1].text = formatNull;
            txtDigitFreeLuckyBoxNormal[2].text = formatNull;
            txtDigitFreeLuckyBoxNormal[3].text = formatNull;
        }
    }
    void DefaultUI()
    {
        // All four box buttons start hidden until the ticket counts decide which one of each pair
        // to show.
        btnOpenNormalBoxFree.gameObject.SetActive(false);
        btnOpenEpicBoxFree.gameObject.SetActive(false);
        btnOpenPopupNormalBox.gameObject.SetActive(false);
        btnOpenPopupEpicBox.gameObject.SetActive(false);
    }
}
