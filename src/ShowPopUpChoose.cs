/*
 * Drives the level-map menu: currency labels, mode selection, medal-based mode unlocks, boss and
 * endless entry, and the popups behind each menu button. Static fields carry state to other
 * screens and to the next Start: modePlay, openLevel, isWin, checkOpenUpgrade, isFightBoss,
 * isFightEndLess and listPlane. Per-mode opened and highest levels are kept in ClientDataCache,
 * keyed by modePlay, where 0 is normal, 1 is hard and anything else is crazy. Start subscribes to
 * currency and ad events and OnDestroy removes them. Level clicks are handled only between
 * OnEnable and OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Elite.Data;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.Events;
using Squadron1943.Network;

public class ShowPopUpChoose : MonoBehaviour
{
    /// <summary>
    /// Indexed in parallel with LightTypesPackShop by TypePackShop, so LightTypesPackShop must be
    /// at least as long.
    /// </summary>
    public GameObject[] TypesPackShop;
    public GameObject[] LightTypesPackShop;
    /// <summary>
    /// One highlight per mode index; only the entry equal to the selected mode is active.
    /// </summary>
    public GameObject[] LightModePlay;
    /// <summary>
    /// Entry 0 locks hard mode and entry 1 locks crazy mode; NotMedal hides them once the medal
    /// thresholds are met.
    /// </summary>
    public Button[] LockMode;
    public Text textMedal;
    public Text textStar;
    public Text textGem;
    /// <summary>
    /// Popup names looked up by ShowPopUp. Index 0 is the one the star and gem buttons open,
    /// together with a pack tab.
    /// </summary>
    public string[] arrayStringPopUp;
    public Text medalNeedUnlockMode;
    public Text textEnoughMedal;
    private int levelHighestNormal;
    private int levelHighestHard;
    private int levelHighestCrazy;
    /// <summary>
    /// openhard and opencrazy copy the cached once-only flags; 0 means that mode's unlock popup has
    /// not been shown.
    /// </summary>
    private int openhard;
    private int opencrazy;
    public SetLastLevelUnlock setLastLevelUnlock;
    /// <summary>
    /// The selected mode, also read by MiniDesignEx1 for HP scaling and by UpdateHinhAnhModePlay
    /// for its sprite.
    /// </summary>
    public static int modePlay;
    public static int openLevel;
    public static bool checkOpenUpgrade = false;
    /// <summary>
    /// When true on entry, SetMoveCharacter walks the character to the next level instead of
    /// placing it; it is cleared after that single use.
    /// </summary>
    public static bool isWin = false;
    public static bool checkOpenBox = false;
    /// <summary>
    /// The mode whose unlock popup NotMedal just opened; Play switches to it, and 0 means no
    /// switch.
    /// </summary>
    private int PlayOpenMode;
    void OnEnable()
    {
        LevelsMap.LevelSelected += OnLevelClicked;
    }

    void OnDisable()
    {
        LevelsMap.LevelSelected -= OnLevelClicked;
    }

    void Start()
    {
        // ChangeListPlayer runs first so listPlane reflects current unlocks. SetMoveCharacter runs
        // before the highest-level sync below, and both read modePlay as left by the previous
        // screen.
        ChangeListPlayer();
        Time.timeScale = 1f;
        if (MusicBase.Instance != null)
            MusicBase.Instance.Play(0);
        UpdateStar();
        UpdateGem();
        UpdateMedal();
        GameUnit.StarUpdateSuccess += UpdateStar;
        GameUnit.GemUpdateSuccess += UpdateGem;
        GameUnit.MedalUpdateSuccess += UpdateMedal;
        UpdatePictureModePlay(modePlay);
        for (int i = 0; i < LightModePlay.Length; i++)
        {
            if (LightModePlay[i] != null)
                LightModePlay[i].SetActive(i == modePlay);
        }
        // FightEndLess sets this flag before the upgrade menu. When Start runs again, the endless
        // popup reopens after one second, and clearing the flag first keeps that to once.
        if (isFightEndLess == true)
        {
            isFightEndLess = false;
            StartCoroutine(DelayOpenPopUpEndLess());
        }
        // A trial or a restart comes back to the hangar.
        if (checkOpenUpgrade)
        {
            ZUIManager.Instance.OpenMenu("GroupUpgrade");
        }
        // NotMedal runs after a one-second wait, and the boss count is read at the end of the
        // frame.
        StartCoroutine(WaitOpenPopUpEnoughMedal());
        StartCoroutine(DelayCheckPlayFightBoss());
        SetMoveCharacter();
        levelHighestNormal = ClientDataCache.LevelHighestNormalMode;
        levelHighestHard = ClientDataCache.LevelHighestHardMode;
        levelHighestCrazy = ClientDataCache.LevelHighestCrazyMode;
        // Only the current mode's record is touched; it is raised to the logged level unless
        // already higher. With a cached 5 and a logged 7, 7 is stored; with a cached 9 and a
        // logged 7, 9 stays.
        if (modePlay == 0)
        {
            if(levelHighestNormal <= LevelsMap.logLevelHighest)
            {
                levelHighestNormal = LevelsMap.logLevelHighest;
                ClientDataCache.LevelHighestNormalMode = levelHighestNormal;
            }
           
        }
        else if(modePlay == 1)
        {
            if (levelHighestHard <= LevelsMap.logLevelHighest)
            {
                levelHighestHard = LevelsMap.logLevelHighest;
                ClientDataCache.LevelHighestHardMode = levelHighestHard;
            }
            
        }
        else
        {
            if (levelHighestCrazy <= LevelsMap.logLevelHighest)
            {
                levelHighestCrazy = LevelsMap.logLevelHighest;
                ClientDataCache.LevelHighestCrazyMode = levelHighestCrazy;
            }
           
        }

        // WatchAds hands this delegate to the ad call, so each completed ad grants one boss
        // attempt through OnRewardedCompleted.
        rewardedAdsCompleted += OnRewardedCompleted;
        Debug.Log("levelHighestNormal"+levelHighestNormal+ "levelHighestHard"+ levelHighestHard+ "levelHighestCrazy"+ levelHighestCrazy);


    }
    /// <summary>
    /// Adds one boss attempt, saves it, and brings back the play button in place of the ad button.
    /// </summary>
    private void OnRewardedCompleted()
    {
        numberPlayBoss += 1;
        textNumberPlayBoss.text = string.Format("{0}{1}/3", I2.Loc.ScriptLocalization.fightboss_numberplay, numberPlayBoss);
        ClientDataCache.NumberFightBoss = numberPlayBoss;
        buttonPlayFightBoss.gameObject.SetActive(true);
        buttonWatchAds.gameObject.SetActive(false);
    }
    void OnDestroy()
    {
        // These remove exactly the handlers Start added; level-click handling is undone separately
        // in OnDisable.
        GameUnit.StarUpdateSuccess -= UpdateStar;
        GameUnit.GemUpdateSuccess -= UpdateGem;
        GameUnit.MedalUpdateSuccess -= UpdateMedal;
        rewardedAdsCompleted -= OnRewardedCompleted;
    }

    private IEnumerator WaitOpenPopUpEnoughMedal()
    {
        yield return new WaitForSeconds(1f);
        NotMedal();
    }

    [Header("Fight Boss")]
    public Text textNumberPlayBoss;
    private int numberPlayBoss;
    public Button buttonPlayFightBoss;
    public Button buttonWatchAds;
    private IEnumerator DelayCheckPlayFightBoss()
    {
        // The label reads the localized prefix followed by the count over 3. A count of zero or
        // below swaps the play button for the ad button.
        yield return new WaitForEndOfFrame();
        numberPlayBoss = ClientDataCache.NumberFightBoss;
        textNumberPlayBoss.text = string.Format("{0}{1}/3", I2.Loc.ScriptLocalization.fightboss_numberplay, numberPlayBoss);
        if (numberPlayBoss <= 0)
        {
            buttonPlayFightBoss.gameObject.SetActive(false);
            buttonWatchAds.gameObject.SetActive(true);
        }
        else
        {
            buttonPlayFightBoss.gameObject.SetActive(true);
            buttonWatchAds.gameObject.SetActive(false);
        }
    }
    private IEnumerator DelayOpenPopUpEndLess()
    {
        yield return new WaitForSeconds(1f);
        ZUIManager.Instance.OpenPopup("UIFightEndLess");
    }
    [Sirenix.OdinInspector.Button]
    public void Cheat()
    {
        // Inspector button that calls CompleteLevel for indices 0 through 20, then adds 60 medals
        // and 500000 each of gems and stars.
        for (int i = 0; i < 21; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 2);
        }
        PersistentSingleton<GameUnit>.Instance.AddMedal(60);
        PersistentSingleton<GameUnit>.Instance.AddGem(500000);
        PersistentSingleton<GameUnit>.Instance.AddStar(500000);
    }
    [Sirenix.OdinInspector.Button]
    public void Cheat2()
    {
        for (int i = 0; i < 21; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 1);
        }
        PersistentSingleton<GameUnit>.Instance.AddMedal(60);
        PersistentSingleton<GameUnit>.Instance.AddGem(500000);
        PersistentSingleton<GameUnit>.Instance.AddStar(500000);
    }

    [Sirenix.OdinInspector.Button]
    public void Cheat3()
    {
        for (int i = 0; i < 21; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 2);
        }
        PersistentSingleton<GameUnit>.Instance.AddMedal(60);
        PersistentSingleton<GameUnit>.Instance.AddGem(500000);
        PersistentSingleton<GameUnit>.Instance.AddStar(500000);
    }
    public void UpdateStar()
    {
        textStar.text = PersistentSingleton<GameUnit>.Instance.StarNumber.ToString();
    }

    public void UpdateGem()
    {
        textGem.text = PersistentSingleton<GameUnit>.Instance.GemNumber.ToString();
    }

    public void UpdateMedal()
    {
        textMedal.text = PersistentSingleton<GameUnit>.Instance.MedalNumber.ToString();
    }

    public void NotMedal()
    {
        // With thresholds of, say, hard 5 and crazy 15: 8 medals unhide hard and may show the hard
        // popup, and 20 medals unhide both.
        if (PersistentSingleton<GameUnit>.Instance.MedalNumber >= PersistentSingleton<GameStatistic>.Instance.openModeHard && PersistentSingleton<GameUnit>.Instance.MedalNumber < PersistentSingleton<GameStatistic>.Instance.openModeCarzy)
        {
            LockMode[0].gameObject.SetActive(false);
            openhard = ClientDataCache.EnoughMeDalHard;
            // The cached flag makes the hard popup appear only once; PlayOpenMode lets Play switch
            // to hard.
            if (openhard == 0)
            {
                textEnoughMedal.text = I2.Loc.ScriptLocalization.enoughmedal_open_hard;
                ZUIManager.Instance.OpenPopup(popupEnoughMedal);
                ClientDataCache.EnoughMeDalHard = 1;
                PlayOpenMode = 1;
            }

        }
        else if (PersistentSingleton<GameUnit>.Instance.MedalNumber >= PersistentSingleton<GameStatistic>.Instance.openModeCarzy)
        {
            LockMode[0].gameObject.SetActive(false);
            LockMode[1].gameObject.SetActive(false);
            openhard = ClientDataCache.EnoughMeDalHard;
            opencrazy = ClientDataCache.EnoughMeDalCrazy;
            // The crazy popup opens only after the hard one has been recorded. With the hard flag
            // still 0 at this point, no popup opens.
            if (openhard == 1 && opencrazy == 0)
            {
                textEnoughMedal.text = I2.Loc.ScriptLocalization.enoughmedal_open_crazy;
                ZUIManager.Instance.OpenPopup(popupEnoughMedal);
                ClientDataCache.EnoughMeDalCrazy = 1;
                PlayOpenMode = 2;
            }
        }
    }
    private string popupEnoughMedal = "PanelEnoughMedal";
    // Button Play
    public void Play()
    {
        if (PlayOpenMode.Equals(1))
            ChosseModePlay(1);
        else if (PlayOpenMode.Equals(2))
            ChosseModePlay(2);
        ZUIManager.Instance.ClosePopup();
    }
    public void FightBoss()
    {
        // Boss fights need at least 15 medals. When offline, the no-internet popup opens instead
        // of the boss panel.
        if (PersistentSingleton<GameUnit>.Instance.MedalNumber >= 15)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ZUIManager.Instance.OpenPopup("PanelNotInternet");
            }
            else { ZUIManager.Instance.OpenPopup("PanelPlayFightBoss");
                textNumberPlayBoss.text = string.Format("{0}{1}/3", I2.Loc.ScriptLocalization.fightboss_numberplay, numberPlayBoss);
            }
        }
        else
        {
            // The not-enough-medal dialog opens only when it isn't already showing, with text that
            // explains the unlock condition.
            if (!DialogNotMedal.activeSelf)
            {
                DialogNotMedal.SetActive(true);
                txtInfoDialog.text = I2.Loc.ScriptLocalization.condition_unlock_intercept;
            }
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
    public void FightEndLess()
    {
        // Endless is flagged and routed through the upgrade menu; Start reopens the endless popup
        // from this flag later.
        isFightEndLess = true;
        isFightBoss = false;
        ZUIManager.Instance.ClosePopup();
        ZUIManager.Instance.OpenMenu("GroupUpgrade");
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
    public void PlayEndLess()
    {

        // Endless needs at least 10 medals, and a player with no name is sent to registration
        // first.
        if (PersistentSingleton<GameUnit>.Instance.MedalNumber >= 10)
        {
            if (string.IsNullOrEmpty(OnlineCache.Name))
            {
                Debug.Log("name null");
                ZUIManager.Instance.OpenPopup("UIRegister");
                // False marks that registration was opened from endless; Ranking sets it to true.
                ProfileRanking.Instance.isShowRanking = false;
            }
            else
            {
                Debug.Log("name"+OnlineCache.Name);
                ZUIManager.Instance.OpenPopup("UIFightEndLess");
            }
           
        }
        else
        {
            if (!DialogNotMedal.activeSelf)
            {
                DialogNotMedal.SetActive(true);
                txtInfoDialog.text = I2.Loc.ScriptLocalization.condition_unlock_infinity;
            }
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);

    }
    public void Ranking()
    {
        // With no name, registration opens and isShowRanking records that it came from ranking;
        // otherwise the local ranking opens.
        if (string.IsNullOrEmpty(OnlineCache.Name))
        {
            Debug.Log("name null");
            ZUIManager.Instance.OpenPopup("UIRegister");
            ProfileRanking.Instance.isShowRanking = true;
        }
        else
        {
            Debug.Log("name"+OnlineCache.Name);
            ZUIManager.Instance.OpenPopup("UILocalRanking");
        }
       
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
    public void OnlineReward()
    {
        ZUIManager.Instance.OpenPopup("PanelOnlineReward");
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
    public static bool isFightEndLess = false;
    public static bool isFightBoss = false;
    public void PlayFightBoss()
    {
        // Clears nothing else, so isFightEndLess keeps whatever value it had while the upgrade
        // menu opens for the boss.
        isFightBoss = true;
        ZUIManager.Instance.ClosePopup();
        ZUIManager.Instance.OpenMenu("GroupUpgrade");
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
    int idReward;
    public void WatchAds()
    {
        // The completion callback is the delegate that Start bound to OnRewardedCompleted;
        // openLevel goes into the start log.
        PersistentSingleton<IronSourceManager>.Instance.ShowRewardedAds(rewardedAdsCompleted);
        FirebaseLogger.LogVideoShowStart(openLevel, "Admod", "FightBoss", "Them_1_lan_danh_bossgem");

    }
    private void RewardVideo(IronSourcePlacement placement)
    {
        if (idReward == 1)
        {
            numberPlayBoss += 1;
            textNumberPlayBoss.text = string.Format("{0}{1}/3", I2.Loc.ScriptLocalization.fightboss_numberplay, numberPlayBoss);
            ClientDataCache.NumberFightBoss = numberPlayBoss;
            buttonPlayFightBoss.gameObject.SetActive(true);
            buttonWatchAds.gameObject.SetActive(false);
            idReward = 0;
        }
    }


    public void PlayPopUpEnoughMedal()
    {
        ZUIManager.Instance.EscIsBack = true;
    }

    public int curlevel;
    public void OnLevelClicked(object sender, LevelReachedEventArgs args)
    {
        // The early return leaves every flag and cached level untouched.
        if (ZenveZa.Fu.IsPointerOverUIObject())
            return;

        openLevel = args.Number;
        curlevel = args.Number;
        // Clearing both flags makes the upgrade menu lead to the clicked level rather than a boss
        // or endless run. The level is then saved as the current mode's opened level.
        isFightBoss = false;
        isFightEndLess = false;
        ZUIManager.Instance.OpenMenu("GroupUpgrade");
        LevelsMap.GoToLevel(args.Number);
        LevelsMap._instance.SetCameraToCharacter();
        if (modePlay == 0)
        {
            ClientDataCache.OpenLevelNormal = openLevel;
        }
        else if (modePlay == 1)
        {
            ClientDataCache.OpenLevelHard = openLevel;
        }
        else
        {
            ClientDataCache.OpenLevelCrazy = openLevel;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    public void ShowPopUp(int st)
    {
        ZUIManager.Instance.OpenPopup(arrayStringPopUp[st]);
        // The popup opens even when SoundBase has no instance; only the click sound is skipped.
        if (SoundBase._instance == null)
            return;
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    public void TypePackShop(int st)
    {
        // A tab index outside the array hides every pack and every highlight.
        for (int i = 0; i < TypesPackShop.Length; i++)
        {
            if (TypesPackShop[i] != null)
                TypesPackShop[i].SetActive(i == st);
            if (LightTypesPackShop[i] != null)
                LightTypesPackShop[i].SetActive(i == st);
        }
    }

    public void ButtonAddStar()
    {
        ShowPopUp(0);
        TypePackShop(0);
        FirebaseLogger.LogButtonClick("Add_star", "Menu");
    }

    public void ButtonAddGem()
    {
        ShowPopUp(0);
        TypePackShop(1);
        FirebaseLogger.LogButtonClick("Add_gems", "Menu");
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        ZUIManager.Instance.Back();
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    public void ButtonLockMode(int st)
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        ZUIManager.Instance.OpenPopup("PanelNotEnoughMedal");
        // 0 shows the hard threshold and 1 the crazy threshold; any other value opens the popup
        // with its text unchanged.
        if (st == 0)
        {
            medalNeedUnlockMode.text = I2.Loc.ScriptLocalization.notenoughmedal_please_collect + PersistentSingleton<GameStatistic>.Instance.openModeHard.ToString()+ I2.Loc.ScriptLocalization.notenounghmedal_unlockhard;
        }
        else if (st == 1)
        {
            medalNeedUnlockMode.text = I2.Loc.ScriptLocalization.notenoughmedal_please_collect + PersistentSingleton<GameStatistic>.Instance.openModeCarzy.ToString() + I2.Loc.ScriptLocalization.notenoughmedal_unlockcrazy;
        }
    }

    [Header("Cap nhat anh theo Mode Choi")]
    public GameObject[] LuoiMode;
    public GameObject[] VienMode;
    public GameObject[] BG;
    private void UpdatePictureModePlay(int index)
    {
        // The three arrays are walked by LuoiMode's length, so VienMode and BG must be at least as
        // long, with no null entries.
        for (int i = 0; i < LuoiMode.Length; i++)
        {
            LuoiMode[i].SetActive((i == index));
            VienMode[i].SetActive((i == index));
            BG[i].SetActive((i == index));
        }
    }

    public void ChosseModePlay(int st)
    {
        // modePlay is set first because SetMoveCharacter, UpdatePictureModePlay and ChooseMode
        // listeners all read the mode.
        modePlay = st;
        LevelsMap._instance.Reset();
        setLastLevelUnlock.SetPosLastUnlock();
        for (int i = 0; i < LightModePlay.Length; i++)
        {
            if (LightModePlay[i] != null)
                LightModePlay[i].SetActive(i == st);
        }
        SetMoveCharacter();
        UpdatePictureModePlay(st);
        // Listeners such as UpdateHinhAnhModePlay refresh from modePlay when this fires.
        ChooseMode();
        SoundBase._instance.PlayOne(SoundBase._instance.ChonMode, 1f);
        FirebaseLogger.LogButtonClick("Chon_mode", "Menu");
    }
    public static Action ChooseMode;
    private void SetMoveCharacter()
    {
        // The current mode's saved opened level is used, and 0 (nothing opened yet) becomes level
        // 1.
        if (modePlay == 0)
        {
            curlevel = ClientDataCache.OpenLevelNormal;
        }
        else if (modePlay == 1)
        {
            curlevel = ClientDataCache.OpenLevelHard;
        }
        else
        {
            curlevel = ClientDataCache.OpenLevelCrazy;
        }

        if (curlevel.Equals(0))
        {
            curlevel = 1;
            openLevel = 1;
        }
        // After a win below level 20, Wait walks to the next level; at 20 or above the character
        // is only placed. For example, a win at 7 places the character at 7 and, half a second
        // later, saves 8 and walks there.
        if (!isWin)
        {
            LevelsMap.GoToLevel(curlevel);
            LevelsMap._instance.SetCameraToCharacter();
        }
        else
        {
            if (curlevel < 20)
            {
                StartCoroutine(Wait());
            }
            else
            {
                LevelsMap.GoToLevel(curlevel);
            }
            LevelsMap._instance.SetCameraToCharacter();
            isWin = false;
        }
    }

    private IEnumerator Wait()
    {
        // The character is placed at the current level first, so the walk after the half-second
        // wait starts there.
        LevelsMap.GoToLevel(curlevel);
        yield return new WaitForSeconds(0.5f);
        if (modePlay == 0)
        {
            ClientDataCache.OpenLevelNormal = curlevel+ 1;
        }
        else if (modePlay == 1)
        {
            ClientDataCache.OpenLevelHard = curlevel+ 1;
        }
        else
        {
            ClientDataCache.OpenLevelCrazy = curlevel + 1;
        }
        LevelsMap._instance.WalkToLevelInternal(curlevel + 1);
    }
    public GameObject DialogNotMedal;
    public Text txtInfoDialog;
    private UnityAction rewardedAdsCompleted;
    public static int curPlayer;
    /// <summary>
    /// Digit flags in decimal: the leading 1 is always set, then Wildcat, Hellcat, F100 and Xp55.
    /// With Wildcat and F100 unlocked the value is 11010.
    /// </summary>
    public static int listPlane = 10000;
    private int basePlaneDigit;
    private int wildcatDigit;
    private int hellcatDigit;
    private int f100Digit;
    private int xp55Digit;

    private void ChangeListPlayer()
    {
        basePlaneDigit = 1;
        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked)
        {
            wildcatDigit = 1;
        }
        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).isUnlocked)
        {
            hellcatDigit = 1;
        }
        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.F100).isUnlocked)
        {
            f100Digit = 1;
        }
        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.Xp55).isUnlocked)
        {
            xp55Digit = 1;
        }
        listPlane = basePlaneDigit * 10000 + wildcatDigit * 1000 + hellcatDigit * 100 + f100Digit * 10 + xp55Digit;
    }
}
