/*
 * Runs the shop screen: it fills price and reward labels from the shop sheets, starts store
 * purchases or a rewarded video when buttons are pressed, and applies each result. Purchases go
 * out through IAPController with callBackIAP, which OnEnable points at WhenPurchasedSuccess; that
 * method matches the product id, grants items, plays a reward animation, locks one-time pack
 * buttons and logs analytics. A finished rewarded video adds gems and stamps the time in
 * ClientDataCache.DateTimeGetReward. Update reads that stamp, through lastOpen, to keep the
 * watch-ads button locked behind a countdown of maxTime seconds.
 */
using Elite.Data;
using ZenveZa;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Star labels, paired by index with the gem price labels below; both are filled from the same
    /// ShopStarSheet row.
    /// </summary>
    [SerializeField] private Text[] stars;
    /// <summary>
    /// Indexed by the stars loop, so this array must be at least as long as stars.
    /// </summary>
    [SerializeField] private Text[] gems;
    /// <summary>
    /// Labels filled from ShopGemSheet rows 0 upward.
    /// </summary>
    [SerializeField] private Text[] starsReceive;
    //---------------------------------
    public int maxTime;
    /// <summary>
    /// Seconds since the last rewarded video, recomputed in Update; the countdown shows maxTime
    /// minus this value.
    /// </summary>
    private int totalSecond;
    // Time To CountDown 
    public Text textTime;
    /// <summary>
    /// Set when a rewarded video pays out and read when it closes, so a cancel is logged only for
    /// videos closed without a reward.
    /// </summary>
    private bool checkVideoCance;
    //-----Gem Text
    public Text GemWatchAdsShop;
    //-------Button
    public Button buttonRemoveAds;
    public Button buttonStarterPack;
    public Button buttonSupperStarterPack;
    public Button buttonPowerUp;
    public Button buttonMiniStarterPack;
    public Button buttonWatchAds;
    public GameObject PopUpNotGem;
    public Text StarReceived;
    public GameObject PopUpNotificationDoiGem;
    public GameObject PopUpNotificationPay;
    #region IRONSOURCE
    /// <summary>
    /// Only declared here; no code below reads or writes it.
    /// </summary>
    private bool isVideoAdsAvail;
    //---------write Time HH:MM:SS
    string Dinhdang = "yyyy/MM/dd HH:mm:ss";
    /// <summary>
    /// Minutes and seconds, each padded to two digits.
    /// </summary>
    string clock = "{0:00}:{1:00}";
    #endregion
    #region Spawn UI

    // check xem có bắn ui hay không
    public bool isSpawnUI;// kich hoat spawn
                          //Thông tin 2 UI phần thưởng
                          //Kich Thuoc
    public Transform[] typeSpawnUIObj;// object spawn [Star, Gem]
    /// <summary>
    /// Gem animation parents, indexed by the slot number given to PoolAnimGem; slots up to 8 are
    /// used, so nine entries are needed when isSpawnUI is on.
    /// </summary>
    public Transform[] parrentGemSpawnUI;// object nơi spawn tien
    /// <summary>
    /// Paired by index with parrentGemSpawnUI.
    /// </summary>
    public RectTransform[] rectCloneGemSpawnUI;// rectTransform nơi spawn tiền phù hợp vs kích thước
    /// <summary>
    /// Star animation parents, indexed by the slot given to PoolAnimStar; slot 8 is used, as are
    /// the exchange indexes from DoiGem.
    /// </summary>
    public Transform[] parrentStarSpawnUI;
    /// <summary>
    /// Paired by index with parrentStarSpawnUI.
    /// </summary>
    public RectTransform[] rectCloneStarSpawnUI;

    #endregion
    /// <summary>
    /// Subscribed in Start and passed by value to the ad manager in ShowVideoAds, so the
    /// subscription has to exist before the first video is shown.
    /// </summary>
    public UnityAction RewardedCompleteEvent;
    /// <summary>
    /// Mirror of the stored reward time; when it is null or empty, Update skips the countdown.
    /// </summary>
    private string lastOpen;// Ngày trước đó
    /// <summary>
    /// Handed to every Purchase call; it holds WhenPurchasedSuccess only while the component is
    /// enabled.
    /// </summary>
    public UnityAction<string> callBackIAP;

    void OnEnable()
    {
        callBackIAP += WhenPurchasedSuccess;
    }
    private void OnCompletedRewardedAds()
    {
        // Gives the gem amount set in GameStatistic, the same value shown on the watch-ads label
        // in Start.
        PersistentSingleton<GameUnit>.Instance.AddGem(PersistentSingleton<GameStatistic>.Instance.gemWatchAdsShop);
        PoolAnimGem(7);
        // The stamp is saved first, so the next line copies the new time and Update starts a fresh
        // countdown.
        SetDatTimeGetReward();// lưu ngày hiện tại
        lastOpen = ClientDataCache.DateTimeGetReward;// Gán lại ngày trc đó
    }
    void OnDisable()
    {
        callBackIAP -= WhenPurchasedSuccess;
        PopUpNotGem.SetActive(false);
    }

    /// <summary>
    /// The branch is chosen by exact product id string. An id with no branch still reaches the two
    /// tracking calls and nothing else. Pack rewards come from ShopPackSheet rows, with
    /// numberOfItems positions picking each item kind.
    /// </summary>
    void WhenPurchasedSuccess(string productID)
    {
        LogAppsFlyerAndFacebook.TrackAppflyerPurchase(productID);
        LogAppsFlyerAndFacebook.TrackFacebookPurchase(productID);

        // Gem packs here only play the animation for their slot and log; the amount in
        // LogCoinChange is a fixed number written in each branch.
        if (productID == "packagebuygem1")
        {
            PoolAnimGem(0);
            FirebaseLogger.LogCoinChange("Gem",100, GameUnit.Instance.GemNumber, "Product_packagebuygem1");
            FirebaseLogger.LogIAP("Product_packagebuygem1", 1, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagebuygem2")
        {
            PoolAnimGem(1);
            FirebaseLogger.LogCoinChange("Gem",250, GameUnit.Instance.GemNumber, "Product_packagebuygem2");
            FirebaseLogger.LogIAP("Product_packagebuygem2", 2, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagebuygem3")
        {
            PoolAnimGem(2);
            FirebaseLogger.LogCoinChange("Gem", 600, GameUnit.Instance.GemNumber, "Product_packagebuygem3");
            FirebaseLogger.LogIAP("Product_packagebuygem3", 5, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagebuygem4")
        {
            PoolAnimGem(3);
            FirebaseLogger.LogCoinChange("Gem", 1500, GameUnit.Instance.GemNumber, "Product_packagebuygem4");
            FirebaseLogger.LogIAP("Product_packagebuygem4", 10, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagebuygem5")
        {
            PoolAnimGem(4);
            FirebaseLogger.LogCoinChange("Gem", 3500, GameUnit.Instance.GemNumber, "Product_packagebuygem5");
            FirebaseLogger.LogIAP("Product_packagebuygem5", 20, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagebuygem6")
        {
            PoolAnimGem(5);
            FirebaseLogger.LogCoinChange("Gem", 10000, GameUnit.Instance.GemNumber, "Product_packagebuygem6");
            FirebaseLogger.LogIAP("Product_packagebuygem6", 50, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagecombo_removeads")
        {
            // Row 1, position 1 holds the star count for this pack.
            PersistentSingleton<GameUnit>.Instance.AddStar(ShopPackSheet.Get(1).numberOfItems[1]);
            PoolAnimStar(6);

            // One-time pack: the button is locked for the rest of this screen's life;
            // CheckBuyPackShop restores the lock from stored flags on the next Start.
            buttonRemoveAds.interactable = false;
            FirebaseLogger.LogIAP("$0.99 Remove_Ads",1, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagecombo_starterpack")
        {
            PoolAnimStar(8);
            PoolAnimGem(8);
            // Row 3: position 2 is stars and position 3 is gems.
            PersistentSingleton<GameUnit>.Instance.AddStar(ShopPackSheet.Get(3).numberOfItems[2]);
            PersistentSingleton<GameUnit>.Instance.AddGem(ShopPackSheet.Get(3).numberOfItems[3]);

            buttonRemoveAds.interactable = false;
            buttonStarterPack.interactable = false;
            FirebaseLogger.LogIAP("$3.99 Starter_Pack", 4, ShowPopUpChoose.openLevel);

        }
        else if (productID == "packagecombo_superpower")
        {
            PoolAnimGem(6);
            // Row 4 grants epic boxes, gems and spin tickets from positions 2, 3 and 4.
            PersistentSingleton<GameUnit>.Instance.AddEpicBox(ShopPackSheet.Get(4).numberOfItems[2]);
            PersistentSingleton<GameUnit>.Instance.AddGem(ShopPackSheet.Get(4).numberOfItems[3]);
            PersistentSingleton<GameUnit>.Instance.AddSpinTicket(ShopPackSheet.Get(4).numberOfItems[4]);
            buttonRemoveAds.interactable = false;
            buttonSupperStarterPack.interactable = false;
            FirebaseLogger.LogIAP("$5.99 Super Power", 6, ShowPopUpChoose.openLevel);

        }
        else if (productID == "packagecombo_powerup")
        {
            // Row 9 positions map to power-up kinds in the order 1, 3, 2, 4 shown across these
            // four calls.
            PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.Booters, ShopPackSheet.Get(9).numberOfItems[1]);
            PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.DoubleStar, ShopPackSheet.Get(9).numberOfItems[3]);
            PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.HP, ShopPackSheet.Get(9).numberOfItems[2]);
            PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.Magnetic, ShopPackSheet.Get(9).numberOfItems[4]);
            FirebaseLogger.LogIAP("$4.99 PowerUp", 5, ShowPopUpChoose.openLevel);
        }
        else if (productID == "packagecombo_ministarterpack099" ||
            productID == "packagecombo_ministarterpacksaleoff")
        {
            PersistentSingleton<GameUnit>.Instance.AddStar(ShopPackSheet.Get(2).numberOfItems[1]);

            PersistentSingleton<GameUnit>.Instance.AddNormalBox(ShopPackSheet.Get(2).numberOfItems[2]);

            PoolAnimStar(7);
            buttonRemoveAds.interactable = false;
            buttonMiniStarterPack.interactable = false;
            FirebaseLogger.LogIAP("$1.99 MiniStarterPack", 2, ShowPopUpChoose.openLevel);


        }
        else if (productID == "packagecombo_normalbox1")
        {
            FirebaseLogger.LogIAP("$2.99 10 normal box", 3, ShowPopUpChoose.openLevel);

        }
        else if (productID == "packagecombo_normalbox2")
        {
            // Sets the stored remove-ads flag to 1.
            ClientDataCache.CheckRemoveAds = 1;
            buttonMiniStarterPack.interactable = false;

            FirebaseLogger.LogIAP("$13 50 normal box", 13, ShowPopUpChoose.openLevel);

        }
        else if (productID == "packagecombo_epicbox1")
        {
            buttonMiniStarterPack.interactable = false;

            FirebaseLogger.LogIAP("$6 5 epic box", 6, ShowPopUpChoose.openLevel);

        }
        else if (productID == "packagecombo_epicbox2")
        {
            buttonMiniStarterPack.interactable = false;
            FirebaseLogger.LogIAP("$25 25 epic box", 25, ShowPopUpChoose.openLevel);


        }
        else if (productID == "packagecombo_spinticket1")
        {
            FirebaseLogger.LogIAP("$2 TICKETS", 2, ShowPopUpChoose.openLevel);
            // Turns on the spin notification object after a ticket pack.
            NotificationUIAuto.instance.objNotifySpin.SetActive(true);

        }
        else if (productID == "packagecombo_spinticket2")
        {
            FirebaseLogger.LogIAP("$6 HUGE SPIN TICKET PACK", 6, ShowPopUpChoose.openLevel);
            NotificationUIAuto.instance.objNotifySpin.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing unless isSpawnUI is set. Otherwise it spawns the star prefab
    /// (typeSpawnUIObj[0]) under the parent for slot st, sized by the matching rect, and starts its
    /// animation.
    /// </summary>
    void PoolAnimStar(int st)
    {
        if (isSpawnUI)
        {
            var spawnObj = SgkSingleton<PoolSpawnMoney>.Instance
                                                  .SpawnUI(typeSpawnUIObj[0],
                                                  parrentStarSpawnUI[st],
                                                  rectCloneStarSpawnUI[st]);
            spawnObj.GetComponent<AnimMoneyUICtrl>().RunAnim();
        }
    }
    /// <summary>
    /// Same as PoolAnimStar but with the gem prefab (typeSpawnUIObj[1]) and the gem parent arrays.
    /// </summary>
    void PoolAnimGem(int st)
    {
        if (isSpawnUI)
        {
            var spawnObj = SgkSingleton<PoolSpawnMoney>.Instance
                                                  .SpawnUI(typeSpawnUIObj[1],
                                                  parrentGemSpawnUI[st],
                                                  rectCloneGemSpawnUI[st]);
            spawnObj.GetComponent<AnimMoneyUICtrl>().RunAnim();
        }
    }

    /// <summary>
    /// Performs the same steps as OnCompletedRewardedAds, with the placement argument unused.
    /// </summary>
    private void RewardedAdComplete(IronSourcePlacement placement)
    {
        //Reward
        PersistentSingleton<GameUnit>.Instance.AddGem(PersistentSingleton<GameStatistic>.Instance.gemWatchAdsShop);
        //Spawn Vang-----
        PoolAnimGem(7);

        // ----Thoi gian XEM---
        SetDatTimeGetReward();// lưu ngày hiện tại
        lastOpen = ClientDataCache.DateTimeGetReward;// Gán lại ngày trc đó

    }

    /// <summary>
    /// Setup order: read the stored reward time for Update, fill labels, apply stored purchase
    /// locks, then subscribe the ad-complete handler.
    /// </summary>
    void Start()
    {

        lastOpen = ClientDataCache.DateTimeGetReward;// Gán lại ngày trc đó

        GemWatchAdsShop.text = PersistentSingleton<GameStatistic>.Instance.gemWatchAdsShop.ToString();
        CheckBuyPackShop();

        ChangeNumberShopStar();
        ChangeNumberShopGem();


        RewardedCompleteEvent += OnCompletedRewardedAds;
    }

    void OnDestroy()
    {
        RewardedCompleteEvent -= OnCompletedRewardedAds;
    }
    /// <summary>
    /// The countdown runs every 10th frame to limit date parsing. Example with maxTime 300 and a
    /// stamp 125 s old: remaining 175 gives minute 2 and second 55, shown as "02:55", and the
    /// button stays locked. Once elapsed passes 300 the button unlocks and the timer text is
    /// hidden.
    /// </summary>
    void Update()
    {
        //SetInteractable
        if ((Time.frameCount % 10) == 0 && !string.IsNullOrEmpty(lastOpen))
        {
            DateTime serverDate = DateTime.ParseExact(lastOpen, Dinhdang, null);
            totalSecond = (int)(DateTime.Now - serverDate).TotalSeconds; // ngay hien tai tru thoi gian cu

            // if > gameMAxtime thi mo khoa
            if (totalSecond > maxTime)
            {
                buttonWatchAds.interactable = true;
                textTime.enabled = false;
            }
            else
            {
                int minute = (maxTime - totalSecond) / 60;
                int second = (maxTime - totalSecond) % 60;
                textTime.text = string.Format(clock, minute, second);
                buttonWatchAds.interactable = false;
                textTime.enabled = true;
            }
        }
    }
    // AddGem TopBar
    public void AddGemToTest()
    {
        // Adds a fixed 3000 gems.
        PersistentSingleton<GameUnit>.Instance.AddGem(3000);
    }

    /// <summary>
    /// Each stored flag equal to 1 locks its pack button; any other value leaves the button as set
    /// in the scene.
    /// </summary>
    void CheckBuyPackShop()
    {
        int removeAds = ClientDataCache.CheckRemoveAds;
        int starterPack = ClientDataCache.CheckButtonStarterPack;
        int superSterterPack = ClientDataCache.CheckButtonSupperStarterPack;
        int miniStarterPack = ClientDataCache.CheckButtonMiniStarterPack;

        if (removeAds == 1)
        {
            buttonRemoveAds.interactable = false;
        }

        if (starterPack == 1)
        {
            buttonStarterPack.interactable = false;

        }
        if (superSterterPack == 1)
        {
            buttonSupperStarterPack.interactable = false;

        }
        if (miniStarterPack == 1)
        {
            buttonMiniStarterPack.interactable = false;
        }

    }

    #region ENTITY FUNCTION
    void SetDatTimeGetReward()
    {

        // Local time, matching the DateTime.Now subtraction in Update.
        DateTime d = DateTime.Now;
        string s = d.ToString(Dinhdang);// format YYYY/MM/DD HH:MM:SS

        ClientDataCache.DateTimeGetReward = s;
    }
    void ChangeNumberShopStar()
    {
        // Row i of ShopStarSheet feeds both label arrays, so index i must exist in the sheet for
        // every star label.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].text = ShopStarSheet.Get(i).starNumber.ToString();
            gems[i].text = ShopStarSheet.Get(i).gemNumber.ToString();

        }
    }

    #endregion
    #region UI FUNCTION
    // Nut QUGA SAO
    public void DoiGem(int st)
    {

        // The exchange is allowed when gems are at least the price. For example, a price of 50
        // with exactly 50 gems goes through and leaves 0.
        if (GameUnit.Instance.GemNumber >= ShopStarSheet.Get(st).gemNumber)
        {
            GameUnit.Instance.MinusGem(ShopStarSheet.Get(st).gemNumber);//GemMinus
            GameUnit.Instance.AddStar(ShopStarSheet.Get(st).starNumber);//StarPlus
            PopUpNotificationDoiGem.SetActive(true);
            // The exchange index doubles as the star animation slot.
            PoolAnimStar(st);
            StarReceived.text = ShopStarSheet.Get(st).starNumber.ToString();

        }
        else
        {
            // Not enough gems: only the warning popup is shown, and nothing is spent.
            PopUpNotGem.SetActive(true);
        }
    }
    // Buy with Gem
    public void BuyPackShop(int st)
    {
        // Maps button indexes to actions: 0 shows a rewarded video and 1–11 start store purchases
        // whose result comes back through callBackIAP. An index outside 0–11 does nothing.
        switch (st)
        {
            // Xem quảng cáo
            case 0:

                ShowVideoAds();
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Watch_Ads");
                break;
            // Remove ADS
            case 1:
                IAPController.Instance.Purchase("packagecombo_removeads",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_removeads");
                break;
            // Starter Pack
            case 2:
                IAPController.Instance.Purchase("packagecombo_starterpack",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_starterpack");

                break;
            // Super Power Pack
            case 3:

                IAPController.Instance.Purchase("packagecombo_superpower",callBackIAP);

                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_superpower");
                break;
            // Power Up Pack
            case 4:
                IAPController.Instance.Purchase("packagecombo_powerup",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_powerup");
                break;
            case 5:
                IAPController.Instance.Purchase("packagecombo_ministarterpacksaleoff",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                // The click is logged under the 099 id while the purchase uses the sale-off id;
                // both ids share one branch in WhenPurchasedSuccess.
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_ministarterpack099");
                break;
            case 6:
                IAPController.Instance.Purchase("packagecombo_normalbox1",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_normalbox1");
                break;
            case 7:
                IAPController.Instance.Purchase("packagecombo_normalbox2",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_normalbox2");
                break;
            case 8:
                IAPController.Instance.Purchase("packagecombo_epicbox1",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_epicbox1");
                break;
            case 9:

                IAPController.Instance.Purchase("packagecombo_epicbox2",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_epicbox2");
                break;
            case 10:
                IAPController.Instance.Purchase("packagecombo_spinticket1",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_spinticket1");
                break;
            case 11:
                IAPController.Instance.Purchase("packagecombo_spinticket2",callBackIAP);
                SoundBase._instance.PlayOne (SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagecombo_spinticket2");
                break;
        }

    }

    #endregion
    #region IRONSOURCE FUNCTION
    // -------------- REWARD ADS---------

    // When the ad is rewarded, the completed video is logged.
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        // Set by the reward callback, which must run before the close callback for the cancel
        // check to work.
        checkVideoCance = true;

        FirebaseLogger.LogVideoComplete(ShowPopUpChoose.openLevel, "Admod", "Shop", "Nhan_gem_free");
    }

    // A method that is called when the Rewarded Video ad is closed.
    void RewardedVideoAdEndedEvent()
    {
        // Closed without a reward, so it counts as a cancel.
        if (!checkVideoCance)
        {
            FirebaseLogger.LogVideoCancel(ShowPopUpChoose.openLevel, "Admod", "Shop", "Nhan_gem_free");
        }
        // Reset so the next video starts unrewarded.
        checkVideoCance = false;
    }
    // Hien Quang Cao
    private void ShowVideoAds()
    {
        // Passes the delegate as it is now; handlers added later are not seen by this show.
        PersistentSingleton<IronSourceManager>.Instance.ShowRewardedAds(RewardedCompleteEvent);

        FirebaseLogger.LogVideoShowStart(ShowPopUpChoose.openLevel, "Admod", "Shop", "Nhan_gem_free");


    }

    #endregion

    #region FunctionShopGem
    void ChangeNumberShopGem()
    {
        // Row i of ShopGemSheet fills label i; the sheet needs a row for each label.
        for (int i = 0; i < starsReceive.Length; i++)
        {
            starsReceive[i].text = ShopGemSheet.Get(i).gemNumber.ToString();


        }
    }

    /// <summary>
    /// Indexes 0–5 buy gem packs 1–6; the result returns through callBackIAP to
    /// WhenPurchasedSuccess, and other indexes do nothing.
    /// </summary>
    public void BuyIAP(int st)
    {
        switch (st)
        {
            case 0:
                IAPController.Instance.Purchase("packagebuygem1", callBackIAP);
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagebuygem1");
                break;
            case 1:
                IAPController.Instance.Purchase("packagebuygem2", callBackIAP);
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagebuygem2");
                break;
            case 2:
                IAPController.Instance.Purchase("packagebuygem3", callBackIAP);
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagebuygem3");
                break;
            case 3:
                IAPController.Instance.Purchase("packagebuygem4", callBackIAP);
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagebuygem4");
                break;
            case 4:
                IAPController.Instance.Purchase("packagebuygem5", callBackIAP);
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagebuygem5");
                break;
            case 5:
                IAPController.Instance.Purchase("packagebuygem6", callBackIAP);
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
                FirebaseLogger.LogButtonClick("Shop", "Product_packagebuygem6");
                break;
            default:
                break;
        }
    }


    #endregion

    #region RemoveIronSourceAdsPackPOP_UP_InterstitialReady
    void RemoveIronSourceAds()
    {
        // Sets the stored flag to 1.
        ClientDataCache.CheckRemoveIronAds = 1;
    }
    #endregion
}
