/*
 * Picks which gem pack in the sibling IAPManager's list gets a timed sale, and tells listeners
 * through SaleOff whether any sale countdown is running. On enable it compares the stored day of
 * the last sale with now. It then either resumes the current pack's sale, moves the sale one pack
 * up or down, or starts the first sale. Purchases reported by IAPManager mark the sale pack as
 * bought in a dictionary keyed by list index; that dictionary is saved on pause and quit and
 * reloaded by InitCheckHandler. A static counter gates every subscription to a pack's
 * TimedOutSaleOff, so at most one exists across instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BayatGames.SaveGamePro;
using UnityEngine;

[RequireComponent(typeof(IAPManager))]
public class GemUiIAPHandler : MonoBehaviour
{
    IAPManager _manager;
    IAPUnit _currentIAPSaleOff;
    /// <summary>
    /// Buy flags per pack index. An entry is true when that pack was bought while on sale.
    /// GenerateDictionary loads them, and ResetOldStateAndSaveLastDay clears the entry for the new
    /// sale pack.
    /// </summary>
    Dictionary<int, bool> _savedStateBuyDictionary = new Dictionary<int, bool>();
    bool _isSaleOff = true;
    /// <summary>
    /// Index into IAPManager.listIAP of the pack on sale. It starts at 2, and CreateNewSale keeps
    /// it within 0 to _maxGemUnit - 1.
    /// </summary>
    int _currentItemIndex = 2;
    int _maxGemUnit;

    [Range(0f, 1f)]
    public float maxPercentCheck = 0.8f;
    [Range(2, 5)]
    public int daysShowIfBuy = 2;
    [Range(1, 3)]
    public int daysShowIfDontBuy = 1;

    bool _isLastBuySomething;
    bool _isInitialized;
    /// <summary>
    /// Static, so all instances share it: CheckCanSale runs on the first OnEnable and not again
    /// until some OnDisable resets it.
    /// </summary>
    static int _checkOnce = 0;
    /// <summary>
    /// Static guard shared by all instances. It is 1 while a pack's TimedOutSaleOff holds this
    /// handler, so each subscribe and unsubscribe happens once.
    /// </summary>
    private static int _subCount = 0;

    /// <summary>
    /// Raised with true when any child IAPTimeManager reports a live sale, and with false when the
    /// current sale pack times out.
    /// </summary>
    public Action<bool> SaleOff;

    #region UNITY_API

    public void Awake()
    {
        _manager = GetComponent<IAPManager>();
        _maxGemUnit = _manager.listIAP.Count;
    }

    public void OnEnable()
    {
        print("Enable Gem IAP");
        if (_checkOnce == 0)
        {
            CheckCanSale();
            _checkOnce = 1;
        }
    }

    public void OnDisable()
    {
        _checkOnce = 0;
    }

    public void InitCheckHandler()
    {
        // Loads the saved buy flags before reporting, so the sale index and last-buy flag follow
        // the saved state.
        GenerateDictionary(false);
        CheckSaleOff();
    }

    public void Start()
    {
        // Read in Awake too (a sale can be created in OnEnable, before Start); GenerateDictionary(true)
        // adds no entries if it runs before Awake.
        _maxGemUnit = _manager.listIAP.Count;
        _manager.BuySuccessfull += BuySuccessfullEvent;
    }

    public void OnDestroy()
    {
        _manager.BuySuccessfull -= BuySuccessfullEvent;
        // Unsubscribes only when the static guard shows a live subscription.
        if (_isSaleOff && _currentIAPSaleOff && _subCount == 1)
        {
            _currentIAPSaleOff.TimedOutSaleOff -= TimedOutSaleOffEvent;
            _subCount = 0;
        }
    }

    #endregion

    /// <summary>
    /// With temp true, adds a false entry for every pack index; Dictionary.Add throws on a key
    /// already present, so this suits only an empty dictionary. With temp false, loads the saved
    /// dictionary and makes the first key whose flag is true the current index, also marking the
    /// last sale as bought.
    /// </summary>
    void GenerateDictionary(bool temp = true)
    {
        if (temp)
        {
            for (int i = 0; i < _maxGemUnit; i++)
                _savedStateBuyDictionary.Add(i, false);
            return;
        }

        SaveGame.LoadInto("GemDictionary", _savedStateBuyDictionary);
        if (_savedStateBuyDictionary == null)
        {
            GenerateDictionary();
            return;
        }

        // Keys come in the dictionary's enumeration order; the first true entry wins and ends the
        // search.
        foreach (int i in _savedStateBuyDictionary.Keys)
        {
            if (_savedStateBuyDictionary[i])
            {
                _currentItemIndex = i;
                _isLastBuySomething = true;
                break;
            }
        }
    }

    void CheckCanSale()
    {
        int i = ClientDataCache.LevelHighestNormalMode; //var of levelup
        // Sales start only once the highest normal-mode level reaches 10.
        if (i < 10) return;
        ChangeNextSale();
    }

    void ChangeNextSale()
    {
        // Empty means no sale day is recorded yet, which sends control to the first-sale branch.
        string result = string.Empty;
        if (SaveGame.Exists("DaySaleGem"))
            result = ClientDataCache.LastDaySaleGem;

        if (!string.IsNullOrEmpty(result))
        {
            DateTime timeParsered = DateTime.ParseExact(result, "O",
                 CultureInfo.InvariantCulture);
            DateTime time = DateTime.Now;
            TimeSpan dif = time - timeParsered;
            // Whole days since the last sale day, minus one, truncated. 30 hours gives 1.25, then
            // 1, then 0; 50 hours gives 1; 72 hours gives 2. The absolute value makes a future
            // stamp count like a past one.
            int days = (int)(Math.Abs(dif.TotalHours) / 24d) - 1;

            // Within this window the same pack's sale resumes. ActiveSaleUnique starts its timer
            // three frames later, so the subscription below is in place before it reports.
            if (days <= 0)
            {
                _currentIAPSaleOff = _manager.listIAP[_currentItemIndex];
                if (_currentIAPSaleOff)
                {
                    _currentIAPSaleOff.ActiveSaleUnique();
                    if (_subCount == 0)
                    {
                        _currentIAPSaleOff.TimedOutSaleOff += TimedOutSaleOffEvent;
                        _subCount = 1;
                    }
                }
                return;
            }

            // Past the window, a new sale starts only when the threshold for the last outcome is
            // met. With the defaults, 50 hours (days 1) is enough after no purchase, but a
            // purchase needs 72 hours (days 2). Between window and threshold nothing changes.
            if (_isLastBuySomething)
            {
                if (days >= daysShowIfBuy)
                {
                    CreateNewSale(true);
                }
            }
            else
            {
                if (days >= daysShowIfDontBuy)
                {
                    CreateNewSale(false);
                }
            }
        }
        else
        {
            // First sale ever uses the pack at the current index: 2, unless loaded buy flags moved
            // it.
            _currentIAPSaleOff = _manager.listIAP[_currentItemIndex];
            if (_currentIAPSaleOff)
            {
                _isSaleOff = true;
                _currentIAPSaleOff.ActiveSale();
                if (_subCount == 0)
                {
                    _currentIAPSaleOff.TimedOutSaleOff += TimedOutSaleOffEvent;
                    _subCount = 1;
                }
            }
            else
            {
                Debug.LogError("Current IAP Unit was not found or smt. Plz check out in GEM UI IAP HANDLER");
            }

            // Records now as the sale day and clears this pack's buy flag.
            ResetOldStateAndSaveLastDay(false);
        }
    }

    void CheckSaleOff()
    {
        int i = ClientDataCache.LevelHighestNormalMode; //var of levelup
        if (i < 10) return;
        bool isSale = false;
        // Passing true includes inactive children, so packs on hidden objects are still checked.
        IAPTimeManager[] timeArray = GetComponentsInChildren<IAPTimeManager>(true);
        for (int j = 0; j < timeArray.Length; j++)
        {
            if (timeArray[j].QuickCheck())
            {
                isSale = true;
                break;
            }
        }

        print("IS SALE ?: " + isSale);

        if (SaleOff == null) return;
        SaleOff(isSale);
    }

    /// <summary>
    /// Moves the sale by one pack, then clamps. With probability maxPercentCheck it goes up after a
    /// purchase or down without one; otherwise it goes the opposite way. Example: index 2 after a
    /// purchase, roll 0.5 against 0.8, goes to 3; a roll of 0.9 goes to 1.
    /// </summary>
    void CreateNewSale(bool isBuyBefore = true)
    {
        bool randPercent = IsWithinPercent(maxPercentCheck);
        if (randPercent)
        {
            if (isBuyBefore)
            {
                _currentItemIndex++;
            }
            else
            {
                _currentItemIndex--;
            }
        }
        else
        {
            if (isBuyBefore)
            {
                _currentItemIndex--;
            }
            else
            {
                _currentItemIndex++;
            }
        }

        // At the top index a move up stays put, and at 0 a move down stays put.
        if (_currentItemIndex >= _maxGemUnit)
        {
            _currentItemIndex = _maxGemUnit - 1;
        }
        if (_currentItemIndex < 0)
        {
            _currentItemIndex = 0;
        }

        // The last sale's pack stops reporting its timeout, so the new pack subscribes below.
        if (_currentIAPSaleOff && _subCount == 1)
        {
            _currentIAPSaleOff.TimedOutSaleOff -= TimedOutSaleOffEvent;
            _subCount = 0;
        }
        _currentIAPSaleOff = _manager.listIAP[_currentItemIndex];
        if (_currentIAPSaleOff)
        {
            _isSaleOff = true;
            _currentIAPSaleOff.ActiveSale();
            if (_subCount == 0)
            {
                _currentIAPSaleOff.TimedOutSaleOff += TimedOutSaleOffEvent;
                _subCount = 1;
            }
        }
        else
        {
            Debug.LogError("Current IAP Unit was not found or smt. Plz check out in GEM UI IAP HANDLER");
        }

        ResetOldStateAndSaveLastDay(false);
    }

    /// <summary>
    /// Runs when the sale pack's countdown ends. It clears the sale flag, tells listeners, and
    /// drops its own subscription so a later sale can subscribe again.
    /// </summary>
    void TimedOutSaleOffEvent()
    {
        _isSaleOff = false;
        if (SaleOff != null)
            SaleOff(false);
        if (_subCount == 1)
        {
            _currentIAPSaleOff.TimedOutSaleOff -= TimedOutSaleOffEvent;
            _subCount = 0;
        }
    }

    /// <summary>
    /// Only a purchase of the pack on sale, while the sale runs, counts. This flag picks between
    /// daysShowIfBuy and daysShowIfDontBuy next time.
    /// </summary>
    void BuySuccessfullEvent(int index)
    {
        if (_isSaleOff && index == _currentItemIndex)
        {
            _savedStateBuyDictionary[_currentItemIndex] = true;
            _isLastBuySomething = true;
        }
    }

    /// <summary>
    /// The dictionary indexer adds a missing key, so this works on an empty dictionary. With temp
    /// false, the current time is stored in round-trip "O" format, the format ChangeNextSale
    /// parses.
    /// </summary>
    void ResetOldStateAndSaveLastDay(bool temp = true)
    {
        _isLastBuySomething = false;
        _savedStateBuyDictionary[_currentItemIndex] = false;

        if (!temp)
        {
            string time = DateTime.Now.ToString("O");
            ClientDataCache.LastDaySaleGem = time;
        }
    }

    void SaveDictionary(bool temp = false)
    {
        if (temp) return;
        SaveGame.Save("GemDictionary", _savedStateBuyDictionary);
    }

    /// <summary>
    /// Random.Range with float bounds can return either end, so the result is true with probability
    /// about percent. Percent is clamped to 0..1 first.
    /// </summary>
    bool IsWithinPercent(float percent)
    {
        percent = Mathf.Clamp01(percent);
        float randVal = UnityEngine.Random.Range(0f, 1f);
        return randVal <= percent;
    }

    /// <summary>
    /// Saves on pause as well as on quit, so flags set since the last save survive a backgrounded
    /// app being closed.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveDictionary();
        }
    }

    void OnApplicationQuit()
    {
        SaveDictionary();
    }
}
