/*
 * One purchasable pack in the shop. Its two buttons buy the regular or the sale package through
 * the purchase controller, passing the manager's callback. Its sale visuals follow a sibling
 * IAPTimeManager: shown on TimeBeginRun and hidden on TimedOut. ActiveSale, ActiveSaleUnique and
 * ActiveOthers each add those handlers once, guarded by _subCount, before calling one of the
 * timer's Init methods, so the handlers catch what Init raises straight away. When the sale ends,
 * TimedOutSaleOff is raised for the gem handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Elite.Data;
using Sirenix.OdinInspector;
using System;

public class IAPUnit : MonoBehaviour
{
    #region Serialize Fields
    //set name package buy
    [PropertyTooltip("Unique Packagename buy, it's reference to IAP. Be careful")]
    public string namePackage;
    [PropertyTooltip("Unique Packagename Sale Off buy, it's reference to IAP. Be careful")]
    public string namePackageSaleOff;
    /// <summary>
    /// True between ActiveSaleOff and DeActiveSaleOff.
    /// </summary>
    bool _isSaleOff;
    #endregion

    #region Public Fields
    [HideInInspector]
    public bool purchased = false;
    /// <summary>
    /// Set by IAPManager.Start; until then Purchase and PurchaseSaleOff only log.
    /// </summary>
    [HideInInspector]
    public IAPManager manager;
    #endregion

    #region Private Fields
    private IAPTimeManager timeManager;
    #endregion

    #region UI section
    [Space(5f)]
    [Header("UI")]
    public Button buttonPurchase;
    public Button buttonPurchaseSaleOff;
    public GameObject saleOffObj;
    public GameObject prizeSaleOffObj;
    public GameObject extendObj;

    #endregion

    public IAPType type = IAPType.AirCaft;

    [ShowIf("type", IAPType.AirCaft, true)]
    public AirCraftKind typeAirCraft = AirCraftKind.F100;

    /// <summary>
    /// For Gem purpose
    /// </summary>
    int _subCount = 0;
    public Action TimedOutSaleOff;

    #region UNITY LIFE CYCLE

    void OnEnable()
    {
        if (!timeManager)
        {
            // Cached only here, so ActiveSale falls back to waiting when it runs before this
            // object was enabled.
            timeManager = GetComponent<IAPTimeManager>();
        }
    }

    void Start()
    {
        buttonPurchase.onClick.AddListener(Purchase);
        buttonPurchaseSaleOff.onClick.AddListener(PurchaseSaleOff);

        // Aircraft packs start disabled when their aircraft is already unlocked.
        SetData();

        if (type == IAPType.AirCaft)
        {
            AirCraftHandler.UnlockAirCraftSuccess += OnUnlockAircaft;
        }
        else if (type == IAPType.Other)
        {
            // For IAPType.Other, a stored CheckBuyStarterPack of 1 leaves both buttons
            // non-interactable.
            if (ClientDataCache.CheckBuyStarterPack == 1)
            {
                buttonPurchase.interactable = false;
                buttonPurchaseSaleOff.interactable = false;
            }
        }
    }

    /// <summary>
    /// Handler for TimeBeginRun: shows the sale price and extras and hides the regular buy button.
    /// </summary>
    void ActiveSaleOff()
    {
        _isSaleOff = true;
        saleOffObj.gameObject.SetActive(true);
        prizeSaleOffObj.gameObject.SetActive(true);
        print("Active: " + name);
        if (extendObj != null)
            extendObj.SetActive(true);
        buttonPurchase.gameObject.SetActive(false);
    }

    void DeActiveSaleOff()
    {
        _isSaleOff = false;

        // Raised on every timeout of this pack's timer, including the immediate one an Init method
        // reports when the sale has already run out.
        if (TimedOutSaleOff != null)
            TimedOutSaleOff();

        saleOffObj.gameObject.SetActive(false);
        prizeSaleOffObj.gameObject.SetActive(false);
        print("DeActive: " + name);
        if (extendObj != null)
            extendObj.SetActive(false);
        buttonPurchase.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        if (type == IAPType.AirCaft)
        {
            AirCraftHandler.UnlockAirCraftSuccess -= OnUnlockAircaft;
        }

        // Unsubscribes only when the guard shows the handlers were added.
        if (timeManager && _subCount == 1)
        {
            timeManager.TimeBeginRun -= ActiveSaleOff;
            timeManager.TimedOut -= DeActiveSaleOff;
            _subCount = 0;
        }
    }

    #endregion

    #region Set UI Section

    void SetData()
    {
        if (type == IAPType.AirCaft)
        {
            AirCraftInfo info
                = AirCraftHandler.Instance.GetAirCraft(typeAirCraft);

            if (info.isUnlocked)
            {
                DisableIAP();
            }
        }
    }
    #endregion

    #region IAP SECTION

    public void Purchase()
    {
        if (manager)
        {
            // The sale button sends namePackageSaleOff instead. Both pass the same callback, so
            // IAPManager matches either name to this unit.
            PersistentSingleton<IAPController>.Instance.Purchase(namePackage, manager.callbackIAP);
        }
        else
        {
            Debug.Log("IAP Manager is not set ref for this object: " + name);
        }
    }

    public void PurchaseSaleOff()
    {
        if (manager)
        {
            PersistentSingleton<IAPController>.Instance.Purchase(namePackageSaleOff, manager.callbackIAP);
        }
        else
        {
            Debug.Log("IAP Manager is not set ref for this object: " + name);
        }
    }

    public void BuySuccess()
    {
        purchased = true;
        // IAPType.Other packs keep their buttons usable after a purchase; other types lock both.
        if (type != IAPType.Other)
        {
            buttonPurchase.interactable = false;
            buttonPurchaseSaleOff.interactable = false;
        }
    }
    #endregion

    #region Sale and extend
    /// <summary>
    /// Request call this waiting init to active. 
    /// </summary>
    public void ActiveSale()
    {
        if (timeManager)
        {
            // Handlers are added before ActiveTimeSale, since InitTime raises TimeBeginRun or
            // TimedOut during the call.
            if (_subCount == 0)
            {
                timeManager.TimeBeginRun += ActiveSaleOff;
                timeManager.TimedOut += DeActiveSaleOff;
                _subCount = 1;
            }

            timeManager.ActiveTimeSale();
        }
        else
        {
            // timeManager is not cached yet, so the start is retried after three frames.
            StartCoroutine(WaitActive());
        }
    }

    public void ActiveSaleUnique()
    {
        // Always waits three frames, then applies InitTimeUniqueItem's unique-sale rules.
        StartCoroutine(WaitActiveUnique());
    }

    public void ActiveOthers()
    {
        if (timeManager)
        {
            if (_subCount == 0)
            {
                timeManager.TimeBeginRun += ActiveSaleOff;
                timeManager.TimedOut += DeActiveSaleOff;
                _subCount = 1;
            }
            // Applies InitTimeNotesIfHave's rules. Without a timer this method does nothing, and
            // there is no retry.
            timeManager.InitTimeNotesIfHave();
        }
    }

    /// <summary>
    /// Shows the regular button but locks it, hides the sale visuals, and stops the countdown when
    /// a timer exists.
    /// </summary>
    public void DisableIAP()
    {
        buttonPurchase.gameObject.SetActive(true);
        buttonPurchaseSaleOff.gameObject.SetActive(false);
        saleOffObj.gameObject.SetActive(false);
        prizeSaleOffObj.gameObject.SetActive(false);

        buttonPurchase.interactable = false;
        buttonPurchaseSaleOff.interactable = false;

        //turn off timecount
        if (timeManager == null) return;
        timeManager.DeActiveTime();
    }

    System.Collections.IEnumerator WaitActive()
    {
        for (int i = 0; i < 3; i++)
            yield return new WaitForEndOfFrame();

        if (timeManager)
        {
            if (_subCount == 0)
            {
                timeManager.TimeBeginRun += ActiveSaleOff;
                timeManager.TimedOut += DeActiveSaleOff;
                _subCount = 1;
            }
            timeManager.ActiveTimeSale();
        }
    }

    System.Collections.IEnumerator WaitActiveUnique()
    {
        for (int i = 0; i < 3; i++)
            yield return new WaitForEndOfFrame();

        if (timeManager)
        {
            if (_subCount == 0)
            {
                timeManager.TimeBeginRun += ActiveSaleOff;
                timeManager.TimedOut += DeActiveSaleOff;
                _subCount = 1;
            }
            timeManager.InitTimeUniqueItem();
        }
    }

    void OnUnlockAircaft(AirCraftKind kind)
    {
        // Stores the unlocked kind's numeric value; this pack's buttons are not changed here.
        ClientDataCache.KeySavePlane = (int)kind;
    }

    #endregion
}
