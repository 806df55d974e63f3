/*
 * Drives the aircraft selection screen: a horizontal scroll snap over planes, with name, stat
 * bars, lock overlay, buy buttons and the play/try label updated for the selected aircraft. Next,
 * previous and OpenSelectPlane tell AirCraftHandler which aircraft is chosen, and
 * ChangeStatePlaneUI caches the prices and package name that the buy methods use later. Star and
 * gem purchases check the balance and a medal requirement before spending and unlocking; in-app
 * purchases go through IAPController and return on callbackIAP. The UnlockAirCraftSuccess event
 * refreshes the screen, and RunAnimPlane keeps one UniRx update loop swinging the shown avatar's
 * animator.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using NewUI;
using ZenveZa;
using Spine;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

public class StepBarSelectPlane : SgkSingleton<StepBarSelectPlane>
{
    /// <summary>
    /// Index of the shown aircraft, used both as scroll-snap screen index and as an AirCraftKind
    /// value, so the two orders must match.
    /// </summary>
    private int _IDPlane;

    public int ValueIdPlane
    {
        get { return _IDPlane; }
        set { _IDPlane = value; }
    }

    /// <summary>
    /// Indexed by the chosen AirCraftKind's integer value in ActiveParticlePlane.
    /// </summary>
    public ParticleSystem[] particlePlanes;
    /// <summary>
    /// One animator per plane, indexed by plane id; RunAnimPlane clamps the index into this list.
    /// </summary>
    public List<Animator> avatarPlane;

    public HorizontalScrollSnap scrollSnap;
    public Transform contentPlane;
    public Transform storePlane;
    public BarItemsPlane itemChangeByIdPlane;
    public GameObject lockObjectPlane;
    public Text txtNamePlane;
    public Image imgValDamagebar;
    public Image imgValDamageWingMan;

    [Header("UI Ready Play Game")] public Text txtReadyPlayGame;
    public string nameSceneTryPlane;

    [Header("Button Buy Plane")] public GameObject btnBuyByStar;
    public Text txtPriceByStar;

    public GameObject btnBuyByGem;
    public Text txtPriceByGem;

    public GameObject btnBuyByInApp;
    public Text txtPriceByInApp;

    /// <summary>
    /// Animator float parameter written by the swing loop in RunAnimPlane.
    /// </summary>
    private string planeStatePara = "PlaneState";
    /// <summary>
    /// Set to 5 in Start, making ids 0 to 4 valid; called before Start it is 0, so OpenSelectPlane
    /// replaces any id with the saved one.
    /// </summary>
    private int maxPlane;

    private void Start()
    {
        // Both handlers are removed in OnDestroy.
        AirCraftHandler.UnlockAirCraftSuccess += UnlockPlaneSuccess;
        callbackIAP += OnPurchaseSuccess;
        // Held false while this screen exists; OnDestroy sets it back to true.
        PlaneState.ActivePlaneState = false;
        maxPlane = 5;
    }

    public UnityEngine.Events.UnityAction<string> callbackIAP;

    private void OnPurchaseSuccess(string productID)
    {
        LogAppsFlyerAndFacebook.TrackAppflyerPurchase(productID);
        LogAppsFlyerAndFacebook.TrackFacebookPurchase(productID);

        // Compared as a substring against the package cached by the last ChangeStatePlaneUI, so
        // the unlock applies to whichever aircraft is selected when the callback arrives.
        if (productID.Contains(namePackageBuyPlane))
        {
            UnlockPlane();
        }
    }

    public void OpenSelectPlane(int specificId = -1)
    {
        // The default -1 or any id outside 0 to maxPlane-1 falls back to the saved plane, e.g.
        // OpenSelectPlane() opens ClientDataCache.KeySavePlane.
        if (specificId < 0 || specificId >= maxPlane)
        {
            specificId = ClientDataCache.KeySavePlane;
        }

        ValueIdPlane = specificId;

        // StartingScreen is set before GoToScreen, which is called with that same value.
        scrollSnap.StartingScreen = ValueIdPlane;
        ChangeStatePlaneUI(ValueIdPlane);
        scrollSnap.GoToScreen(scrollSnap.StartingScreen);
    }

    public void ActiveParticlePlane()
    {
        var idParticlePlane = (int) EliteNewSingleton<AirCraftHandler>.Instance.GetChoosingAirCraft();
        particlePlanes[idParticlePlane].Play();
    }

    public void NextPlane()
    {
        ResetDrone();
        ValueIdPlane++;

        // Example: at id 4, the increment gives 5 > 4, so the id clamps to 4 and neither UI nor
        // scroll moves, yet ChooseAirCraft(4) still runs.
        var lastPlane = maxPlane - 1;
        if (ValueIdPlane > lastPlane)
        {
            ValueIdPlane = lastPlane;
        }
        else
        {
            ChangeStatePlaneUI(ValueIdPlane);
            scrollSnap.NextScreen();
        }

        EliteNewSingleton<AirCraftHandler>.Instance.ChooseAirCraft((AirCraftKind) ValueIdPlane);
    }

    public void PrevPlane()
    {
        ResetDrone();
        ValueIdPlane--;

        // At id 0 the decrement gives -1, which clamps back to 0 with no UI refresh or scroll.
        if (ValueIdPlane < 0)
        {
            ValueIdPlane = 0;
        }
        else
        {
            ChangeStatePlaneUI(ValueIdPlane);
            scrollSnap.PreviousScreen();
        }

        EliteNewSingleton<AirCraftHandler>.Instance.ChooseAirCraft((AirCraftKind) ValueIdPlane);
    }

    /// <summary>
    /// Only plays the switch sound.
    /// </summary>
    public void ResetDrone()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.switchPlane, 1);
    }

    private float ValuePlaneState;

    /// <summary>
    /// Chooses aircraft k, then reads the choice back, so typeAirCraft and the cached prices
    /// reflect what the handler reports.
    /// </summary>
    public void ChangeStatePlaneUI(int k)
    {
        EliteNewSingleton<AirCraftHandler>.Instance.ChooseAirCraft((AirCraftKind) k);
        typeAirCraft = EliteNewSingleton<AirCraftHandler>.Instance.GetChoosingAirCraft();
        AirCraftInfo aircraftInfo = EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(typeAirCraft);

        starBuyPlane = aircraftInfo.starToBuy;
        gemBuyPlane = aircraftInfo.gemToBuy;
        namePackageBuyPlane = aircraftInfo.packageNameToBuy;

        // Gem button always starts visible; a nonzero star price then shows the star button, while
        // a zero star price shows the in-app button only if the store returns localized data for
        // the package.
        btnBuyByGem.SetActive(true);
        txtPriceByGem.text = gemBuyPlane.ToString();

        if (aircraftInfo.starToBuy != 0)
        {
            txtPriceByStar.text = starBuyPlane.ToString();
            btnBuyByStar.SetActive(true);
            btnBuyByInApp.SetActive(false);
        }
        else
        {
            var data = EasyMobile.InAppPurchasing.GetProductLocalizedData(namePackageBuyPlane);
            if (data != null)
            {
                txtPriceByInApp.text = data.localizedPriceString;
                btnBuyByInApp.SetActive(true);
            }
            else
            {
                btnBuyByInApp.SetActive(false);
            }

            btnBuyByStar.SetActive(false);
        }

        txtNamePlane.text = aircraftInfo.name;

        // Bars are zeroed before tweening to the ratios over 0.2 seconds, so each switch animates
        // from empty.
        imgValDamagebar.fillAmount = 0;
        imgValDamageWingMan.fillAmount = 0;

        imgValDamagebar.DOFillAmount(aircraftInfo.ratioExtraDamage, 0.2f);
        imgValDamageWingMan.DOFillAmount(aircraftInfo.ratioExtraFuel, 0.2f);

        // Unlocked hides every buy button, overriding the choices above, and saves k as the saved
        // plane, so browsing onto an owned plane makes it the saved one.
        if (aircraftInfo.isUnlocked)
        {
            btnBuyByStar.SetActive(false);
            btnBuyByGem.SetActive(false);
            btnBuyByInApp.SetActive(false);
            lockObjectPlane.SetActive(false);
            ClientDataCache.KeySavePlane = k;

            txtReadyPlayGame.text = ScriptLocalization.btn_play;
        }
        else
        {
            lockObjectPlane.SetActive(true);
            txtReadyPlayGame.text = ScriptLocalization.btn_try;
        }

        RunAnimPlane(k);
        FirebaseLogger.LogButtonClick(StoreKeyConstant.MENU_SCREEN,
            StoreKeyConstant.BUTTON_SWITCH_PLANE);
    }

    private int starBuyPlane;
    private int gemBuyPlane;
    private string namePackageBuyPlane;
    private AirCraftKind typeAirCraft;
    /// <summary>
    /// Medal threshold from the latest CheckMedal call, shown by the condition popup.
    /// </summary>
    private int cacheCheckMedal;

    #region Active Button Buy Plane

    public void ActiveBuyPlaneByStar()
    {
        // Balance is checked first, then the medal condition; stars are spent only when both pass.
        // Popup argument 0 means stars, 1 means gems.
        if (PersistentSingleton<GameUnit>.Instance.StarNumber >= starBuyPlane)
        {
            if (ApplyConditionUnlockPlane(typeAirCraft))
            {
                PersistentSingleton<GameUnit>.Instance.MinusStar(starBuyPlane);
                UnlockPlane();
            }
            else
            {
                UpgradeSystem.Instance.ActivePopupConditionUnlockPlane(typeAirCraft, cacheCheckMedal);
            }
        }
        else
        {
            UpgradeSystem.Instance.ActivePopUpNotEnoughMoney(0);
        }

        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    public void ActiveBuyPlaneByGem()
    {
        if (PersistentSingleton<GameUnit>.Instance.GemNumber >= gemBuyPlane)
        {
            if (ApplyConditionUnlockPlane(typeAirCraft))
            {
                PersistentSingleton<GameUnit>.Instance.MinusGem(gemBuyPlane);
                UnlockPlane();
            }
            else
            {
                UpgradeSystem.Instance.ActivePopupConditionUnlockPlane(typeAirCraft, cacheCheckMedal);
            }
        }
        else
        {
            UpgradeSystem.Instance.ActivePopUpNotEnoughMoney(1);
        }

        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    /// <summary>
    /// No balance or medal check on this path; the unlock happens in OnPurchaseSuccess.
    /// </summary>
    public void ActiveBuyPlaneByInApp()
    {
        PersistentSingleton<IAPController>.Instance.Purchase(namePackageBuyPlane, callbackIAP);
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    /// <summary>
    /// Thresholds: Wildcat 10, Hellcat 20, F100 35, Xp55 50 medals; any other kind returns false
    /// without calling CheckMedal, so cacheCheckMedal keeps its previous value.
    /// </summary>
    private bool ApplyConditionUnlockPlane(AirCraftKind airCraftKind)
    {
        switch (airCraftKind)
        {
            case AirCraftKind.GrummanF4FWildcat:
                return CheckMedal(10);
            case AirCraftKind.GrummanF6FHellcat:
                return CheckMedal(20);
            case AirCraftKind.F100:
                return CheckMedal(35);
            case AirCraftKind.Xp55:
                return CheckMedal(50);
        }

        return false;
    }

    private bool CheckMedal(int medal)
    {
        // Example: 25 medals for F100 gives 25 < 35, returns false, and the popup shows 35.
        cacheCheckMedal = medal;
        if (PersistentSingleton<GameUnit>.Instance.MedalNumber >= medal)
        {
            return true;
        }

        return false;
    }

    private void UnlockPlane()
    {
        EliteNewSingleton<AirCraftHandler>.Instance.UnlockAirCraft(typeAirCraft);
        // Unlocking either starter-pack aircraft marks the corresponding starter-pack flags.
        if (typeAirCraft == AirCraftKind.GrummanF4FWildcat)
        {
            ClientDataCache.CheckButtonStarterPack = 1;
            ClientDataCache.CheckBuyStarterPack = 1;

        }
        else if (typeAirCraft == AirCraftKind.GrummanF6FHellcat)
        {
            ClientDataCache.CheckButtonSupperStarterPack = 1;
            ClientDataCache.CheckBuyStarterPack = 1;
        }
        
        FirebaseLogger.LogButtonClick(StoreKeyConstant.MENU_SCREEN,
            StoreKeyConstant.BUTTON_BUY_PLANE_FROM_UPGRADE_UI);
    }

    private void UnlockPlaneSuccess(AirCraftKind obj)
    {
        // The Spine unlock animation plays at 0.8 speed and is hidden after 3 seconds, only while
        // the screen is active; the label and buttons below are updated either way.
        if (gameObject.activeInHierarchy)
        {
            GaraUnlockAnim.gameObject.SetActive(true);
            
            var aa = GaraUnlockAnim.AnimationState.SetAnimation(0, "animation", false);
            aa.timeScale = 0.8f;
            
            this.Delay(3, () =>
            {
                GaraUnlockAnim.gameObject.SetActive(false);
            });
        }

        txtReadyPlayGame.text = ScriptLocalization.btn_play;
        // Saved plane comes from the event's kind, not from typeAirCraft.
        ClientDataCache.KeySavePlane = (int) obj;
        lockObjectPlane.SetActive(false);
        btnBuyByStar.SetActive(false);
        btnBuyByGem.SetActive(false);
        btnBuyByInApp.SetActive(false);

        // The unlock sound is delayed by 0.3 seconds.
        LeanTween.delayedCall(0.3f, () => { SoundBase._instance.PlayOne(SoundBase._instance.unlockPlane, 1); });
    }

    #endregion

    #region Ready Play Game And Change Scene

    /// <summary>
    /// Static so it outlives the scene load; true when the selected aircraft is still locked.
    /// </summary>
    public static bool isTryPlayGame;

    public void OnClickPlayGame()
    {
        AirCraftInfo aircraftInfo = EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(typeAirCraft);

        if (aircraftInfo.isUnlocked)
        {
            isTryPlayGame = false;
        }
        else
        {
            isTryPlayGame = true;
        }

        SceneManager.LoadScene(nameScenePlayGame);
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    #endregion

    private static string nameScenePlayGame = "Loading";

    private void OnDestroy()
    {
        AirCraftHandler.UnlockAirCraftSuccess -= UnlockPlaneSuccess;
        callbackIAP -= OnPurchaseSuccess;
        PlaneState.ActivePlaneState = true;
        // Stops the swing loop so it does not keep running after the screen is destroyed.
        updateAnimPlane.Dispose();
    }

    #region Run Anim Avatar Plane

    public void StartControlPlane(int keyPlane)
    {
        var switchControlPlane = avatarPlane[keyPlane].GetComponent<SwitchControlPlane>();
        if (switchControlPlane)
        {
            switchControlPlane.StartControlPlane();
        }
    }
    public SkeletonGraphic GaraUnlockAnim;
    
    private CompositeDisposable updateAnimPlane = new CompositeDisposable();
    private void RunAnimPlane(int keyPlane)
    {
        // Clear disposes the previous loop while keeping the container usable, so only one loop
        // runs at a time.
        if (updateAnimPlane != null) updateAnimPlane.Clear();
        
        // Example: keyPlane 7 with five avatars becomes 4.
        if (keyPlane > avatarPlane.Count - 1)
        {
            keyPlane = avatarPlane.Count - 1;
        }

        if (keyPlane < 0)
        {
            keyPlane = 0;
        }

        StartControlPlane(keyPlane);
        
        // Resets every active avatar to rest so the previously shown one stops mid-swing.
        foreach (var avatar in avatarPlane)
        {
            if (avatar.gameObject.activeInHierarchy)
            {
                avatar.SetFloat(planeStatePara, 0);
            }
        }

        // Frames are skipped while the avatar is inactive; t, runAnim, idleWait and swingingDown
        // are fields, so a new loop continues the previous loop's phase.
        Observable.EveryUpdate().Subscribe(_ =>
        {
            if (avatarPlane[keyPlane].gameObject.activeInHierarchy)
            {
                deltaTime = Time.deltaTime;
                if (runAnim == false)
                {
                    // Idle phase: t eases down to 0 while idleWait counts down the wait before the next
                    // swing.
                    idleWait -= deltaTime;
                    
                    t -= 3.5f * deltaTime;
                    
                    if (t <= 0)
                    {
                        t = 0;
                    }
                    if (idleWait < 0)
                    {
                        idleWait = 1.5f;
                        runAnim = true;
                    }
                }

                if (runAnim)
                {
                    // At 3.5 per second, t falls from 0 to -1.7 in about 0.49 s, jumps to -1,
                    // rises to 1.7 in about 0.77 s, jumps to 1, then idles back to 0 in about 0.29
                    // s and waits 1.5 s.
                    if (swingingDown)
                    {
                        t -= 3.5f * deltaTime;
                        if (t <= -1.7f)
                        {
                            t = -1;
                            swingingDown = false;
                        }
                    }
                    else
                    {
                        t += 3.5f * deltaTime;
                        if (t >= 1.7f)
                        {
                            t = 1;
                            swingingDown = true;
                            runAnim = false;
                        }
                    }
                }
                avatarPlane[keyPlane].SetFloat(planeStatePara, t);
            }
        }).AddTo(updateAnimPlane);
    }

    private int tempKeyPlane;
    private float t;
    private float deltaTime;
    private bool runAnim;
    /// <summary>
    /// First wait is 0.55 seconds; each later wait is 1.5 seconds.
    /// </summary>
    private float idleWait = 0.55f;
    private bool swingingDown = true;
    #endregion

    /// <summary>
    /// OnEnable and OnDisable both toggle the same flag, so it stays correct only while enables and
    /// disables alternate.
    /// </summary>
    private void OnEnable()
    {
        PersistentSingleton<TimerHoldOnUI>.Instance.ToggleUIUpgrade();
    }
    
    private void OnDisable()
    {
        PersistentSingleton<TimerHoldOnUI>.Instance.ToggleUIUpgrade();
    }
}
