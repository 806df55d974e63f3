/*
 * Runs a countdown of maxTime seconds for one sale, saved under uniqueID as a start stamp through
 * ClientDataCache so it survives restarts. Each Init method rebuilds the remaining time as stamp +
 * maxTime - now and decides by its own rules whether the sale is running or has run out. It then
 * raises TimeBeginRun, or calls TimedOutFunc, which raises TimedOut. Only a running sale sets
 * _initialized, which lets Update tick the timer and lets OnDisable, pause and quit write the
 * stamp back. QuickCheck applies a similar rule without changing any state.
 */
using BayatGames.SaveGamePro;
using System;
using System.Globalization;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class IAPTimeManager : MonoBehaviour
{
    DateTime LastDateTime;
    int totalSecond;

    /// <summary>
    /// Save key for this countdown's start stamp; Start deactivates the object when it is empty.
    /// </summary>
    public string uniqueID;
    public Text timeText;

    /// <summary>
    /// Remaining time. Update counts it down, and the save handlers turn it back into a stamp.
    /// </summary>
    TimeSpan timer;
    /// <summary>
    /// Time of the last Init call. A default DateTime has year 1, which the Year &lt; 69 checks
    /// treat as not yet set.
    /// </summary>
    DateTime now;

    public Action TimeBeginRun;
    public Action TimedOut;

    bool timeIsOut = false;
    readonly string formatUpdateTextTimer = "{0:D2}:{1:D2}:{2:D2}";

    bool _reachedNew;
    bool _initialized;

    /// <summary>
    /// When true, InitTime also applies the repeating cycle of dayNeedToCalc days. When false, it
    /// uses only the expiry and the more-than-2-days restart.
    /// </summary>
    public bool requireDayTimeItself = true;
    [ShowIf("requireDayTimeItself", true)]
    public int dayNeedToCalc = 2;
    /// <summary>
    /// Countdown length in seconds; 43200 is 12 hours.
    /// </summary>
    public int maxTime = 43200;

    #region UNITY

    void Start()
    {
        if (string.IsNullOrEmpty(uniqueID))
        {
            Debug.LogError("Unique ID for iap time manager is null or smt. Plz check out");
            gameObject.SetActive(false);
            return;
        }
    }

    void InitTime()
    {
        now = DateTime.Now;
        string data = string.Empty;
        if (SaveGame.Exists(uniqueID))
        {
            data = ClientDataCache.GetLastTimeWithId(uniqueID);
        }

        bool low = false;
        if (!string.IsNullOrEmpty(data))
        {
            LastDateTime = DateTime.ParseExact(data, "O",
                CultureInfo.InvariantCulture);
            // Remaining = stamp + maxTime - now. With maxTime 43200, a stamp 10 hours old leaves 2
            // hours, and one 13 hours old gives -1 hour.
            timer = LastDateTime - now;
            timer = timer.Add(TimeSpan.FromSeconds(maxTime));

            // Expired. Without the day cycle, more than 2 whole days since the stamp restarts the
            // full countdown; otherwise the sale counts as run out.
            if (timer.TotalSeconds < 0)
            {
                if (!requireDayTimeItself)
                {
                    TimeSpan dif = now - LastDateTime;
                    int days = (int)(Math.Abs(dif.TotalHours) / 24d);
                    if (days > 2)
                    {
                        timer = TimeSpan.FromSeconds(maxTime);
                        low = false;
                        // timer equals maxTime here, so the new stamp is now itself.
                        string newTime = now.Add(timer - TimeSpan.FromSeconds(maxTime))
                            .ToString("O");
                        ClientDataCache.SetLastTimeWithId(uniqueID, newTime);
                    }
                    else
                    {
                        low = true;
                    }
                }
                else
                {
                    low = true;
                }
            }
        }
        else
        {
            // No stamp yet. The stamp written is now plus (timer - maxTime), using whatever timer
            // held before. On a first call timer is zero, so the stamp lies maxTime seconds before
            // now while the countdown starts full.
            string newTime = now.Add(timer - TimeSpan.FromSeconds(maxTime))
                .ToString("O");
            ClientDataCache.SetLastTimeWithId(uniqueID, newTime);
            timer = TimeSpan.FromSeconds(maxTime);
        }

        if (requireDayTimeItself)
        {
            // Read again so it sees a stamp written above.
            string _saveDataTimeItself = ClientDataCache.GetLastTimeWithId(uniqueID);
            DateTime timeParsered = DateTime.ParseExact(_saveDataTimeItself, "O",
                CultureInfo.InvariantCulture);
            TimeSpan dif = now - timeParsered;
            int days = (int)(Math.Abs(dif.TotalHours) / 24d);

            // Within dayNeedToCalc whole days of the stamp, the countdown decides; beyond that,
            // the sale comes back on a cycle.
            if (days <= dayNeedToCalc)
            {
                if (!low)
                {
                    timeIsOut = false;
                    Debug.Log("Invoke begin 1");
                    timeText.gameObject.SetActive(true);
                    if (TimeBeginRun != null)
                        TimeBeginRun();
                }
                else
                {
                    Debug.Log("Time is Out 1");
                    TimedOutFunc();
                    return;
                }
            }
            else
            {
                // Cycle beyond the window, with dayNeedToCalc 2: days 3 gives calc 2 and a new
                // run; days 4 gives 3 and a timeout; days 5 runs again. _reachedNew allows the
                // full-timer reset only once per instance.
                int calc = days - 1;

                if (calc % dayNeedToCalc == 0)
                {
                    timeIsOut = false;
                    Debug.Log("Invoke begin 2");
                    timeText.gameObject.SetActive(true);
                    if (TimeBeginRun != null)
                        TimeBeginRun();

                    if (!_reachedNew)
                    {
                        timer = TimeSpan.FromSeconds(maxTime);
                        _reachedNew = true;
                    }
                }
                else
                {
                    Debug.Log("Time is Out 2");
                    TimedOutFunc();
                    return;
                }
            }
        }
        else
        {
            if (!low)
            {
                timeIsOut = false;
                Debug.Log("Invoke begin 3");
                timeText.gameObject.SetActive(true);
                if (TimeBeginRun != null)
                    TimeBeginRun();
            }
            else
            {
                Debug.Log("Time is Out 3");
                TimedOutFunc();
                return;
            }
        }

        _initialized = true;
    }

    /// <summary>
    /// Like InitTime with the day cycle always applied, except a missing stamp means run out and
    /// nothing is written. There is no more-than-2-days restart.
    /// </summary>
    public void InitTimeNotesIfHave()
    {
        now = DateTime.Now;
        string data = string.Empty;
        if (SaveGame.Exists(uniqueID))
        {
            data = ClientDataCache.GetLastTimeWithId(uniqueID);
        }

        bool low = false;
        if (!string.IsNullOrEmpty(data))
        {
            LastDateTime = DateTime.ParseExact(data, "O",
                CultureInfo.InvariantCulture);
            timer = LastDateTime - now;
            timer = timer.Add(TimeSpan.FromSeconds(maxTime));

            if (timer.TotalSeconds < 0)
            {
                low = true;
            }
        }
        else
        {
            TimedOutFunc();
            return;
        }

        string _saveDataTimeItself = ClientDataCache.GetLastTimeWithId(uniqueID);
        DateTime timeParsered = DateTime.ParseExact(_saveDataTimeItself, "O",
            CultureInfo.InvariantCulture);
        TimeSpan dif = now - timeParsered;
        int days = (int)(Math.Abs(dif.TotalHours) / 24d);

        if (days <= dayNeedToCalc)
        {
            if (!low)
            {
                timeIsOut = false;
                Debug.Log("Invoke begin 1 OTHER");
                timeText.gameObject.SetActive(true);
                if (TimeBeginRun != null)
                    TimeBeginRun();
            }
            else
            {
                Debug.Log("Time is Out 1 OTHER");
                TimedOutFunc();
                return;
            }
        }
        else
        {
            int calc = days - 1;

            if (calc % dayNeedToCalc == 0)
            {
                Debug.Log("Invoke begin 2 OTHER");
                timeIsOut = false;
                timeText.gameObject.SetActive(true);
                if (TimeBeginRun != null)
                    TimeBeginRun();

                if (!_reachedNew)
                {
                    timer = TimeSpan.FromSeconds(maxTime);
                    _reachedNew = true;
                }
            }
            else
            {
                Debug.Log("Time is Out 2 OTHER");
                TimedOutFunc();
                return;
            }
        }

        _initialized = true;
    }

    /// <summary>
    /// For a unique sale, with no day cycle. A missing stamp gets one written and reports run out.
    /// An expired stamp more than 2 whole days old restarts the full countdown once per instance,
    /// with the stamp set to now. An expired stamp 2 days old or less reports run out.
    /// </summary>
    public void InitTimeUniqueItem()
    {
        now = DateTime.Now;
        string data = string.Empty;
        if (SaveGame.Exists(uniqueID))
        {
            data = ClientDataCache.GetLastTimeWithId(uniqueID);
        }

        bool low = false;
        if (!string.IsNullOrEmpty(data))
        {
            LastDateTime = DateTime.ParseExact(data, "O",
                CultureInfo.InvariantCulture);
            timer = LastDateTime - now;
            timer = timer.Add(TimeSpan.FromSeconds(maxTime));

            if (timer.TotalSeconds < 0)
            {
                TimeSpan dif = now - LastDateTime;
                int days = (int)(Math.Abs(dif.TotalHours) / 24d);
                if (days > 2)
                {
                    if (!_reachedNew)
                    {
                        timer = TimeSpan.FromSeconds(maxTime);
                        _reachedNew = true;
                        string newTime = now.Add(timer - TimeSpan.FromSeconds(maxTime))
                           .ToString("O");
                        ClientDataCache.SetLastTimeWithId(uniqueID, newTime);
                    }

                    low = false;
                }
                else
                {
                    low = true;
                }
            }
        }
        else
        {
            string newTime = now.Add(timer - TimeSpan.FromSeconds(maxTime))
                .ToString("O");
            ClientDataCache.SetLastTimeWithId(uniqueID, newTime);
            TimedOutFunc();
            return;
        }

        if (!low)
        {
            timeIsOut = false;
            Debug.Log("Invoke begin 3 OTHER");
            timeText.gameObject.SetActive(true);
            if (TimeBeginRun != null)
                TimeBeginRun();
        }
        else
        {
            Debug.Log("Time is Out 3 OTHER");
            TimedOutFunc();
            return;
        }

        _initialized = true;
    }

    /// <summary>
    /// Reports whether a sale is live without touching state. It returns false with no stamp, or
    /// with a stamp expired 2 whole days ago or less. It returns true while time remains, or once
    /// more than 2 whole days have passed (72 hours counts as 3).
    /// </summary>
    public bool QuickCheck()
    {
        string data = string.Empty;
        if (SaveGame.Exists(uniqueID))
        {
            data = ClientDataCache.GetLastTimeWithId(uniqueID);
        }

        DateTime currentNow = DateTime.Now;
        bool low = false;

        if (!string.IsNullOrEmpty(data))
        {
            DateTime lastDateTime = DateTime.ParseExact(data, "O",
                CultureInfo.InvariantCulture);
            TimeSpan timerCalc = lastDateTime - currentNow;
            timerCalc = timerCalc.Add(TimeSpan.FromSeconds(maxTime));

            if (timerCalc.TotalSeconds < 0)
            {
                TimeSpan dif = currentNow - lastDateTime;
                int days = (int)(Math.Abs(dif.TotalHours) / 24d);
                if (days > 2)
                {
                    low = false;
                }
                else
                {
                    low = true;
                }
            }
            else
            {
                low = false;
            }
        }
        else
        {
            low = true;
        }

        return !low;
    }

    private void Update()
    {
        // Sets now on a frame where no Init call has set it yet.
        if (now.Year < 69)
        {
            now = DateTime.Now;
        }

        if (!_initialized) return;
        if (!timeIsOut)
        {
            // Uses unscaled delta time, so the countdown keeps real time when Time.timeScale
            // changes.
            timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
            // timeIsOut stops further ticks, so this path raises TimedOut once.
            if (timer.TotalSeconds <= 0)
            {
                timeIsOut = true;
                if (TimedOut != null)
                    TimedOut();
                timeText.gameObject.SetActive(false);
            }
            else
            {
                // Only hours, minutes and seconds are shown, so a remaining time of a day or more
                // would drop its days.
                timeText.text = string.Format(formatUpdateTextTimer, timer.Hours, timer.Minutes, timer.Seconds);
            }
        }
    }

    #endregion

    public void ActiveTimeSale()
    {
        InitTime();
    }

    /// <summary>
    /// Stops the countdown and disables the component so Update no longer runs. _initialized stays
    /// as it was, so the resulting OnDisable still writes the stamp.
    /// </summary>
    public void DeActiveTime()
    {
        timeIsOut = true;
        timeText.gameObject.SetActive(false);
        enabled = false;
    }

    /// <summary>
    /// Raises TimedOut on every call, unlike Update, which raises it once.
    /// </summary>
    public void TimedOutFunc()
    {
        timeIsOut = true;
        if (TimedOut != null)
            TimedOut();
        timeText.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (!string.IsNullOrEmpty(uniqueID))
        {
            // Nothing is saved for a countdown that never started, so the stored stamp stays as
            // the Init method left it.
            if (!_initialized)
            {
                return;
            }

            if (now.Year < 69)
            {
                return;
            }

            // Converts the remaining time back into a start stamp, DateTime.Now - (maxTime - timer),
            // so the next load computes the same end time.
            string sDateTime =
                DateTime.Now.Add(timer - TimeSpan.FromSeconds(maxTime))
                .ToString("O");
            ClientDataCache.SetLastTimeWithId(uniqueID, sDateTime);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Same save as OnDisable, taken when the app goes to the background.
            if (!string.IsNullOrEmpty(uniqueID))
            {
                if (!_initialized)
                {
                    return;
                }

                if (now.Year < 69)
                {
                    return;
                }

                string sDateTime =
                    DateTime.Now.Add(timer - TimeSpan.FromSeconds(maxTime))
                    .ToString("O");
                ClientDataCache.SetLastTimeWithId(uniqueID, sDateTime);
            }
        }
    }

    void OnApplicationQuit()
    {
        if (!string.IsNullOrEmpty(uniqueID))
        {
            if (!_initialized)
            {
                return;
            }

            if (now.Year < 69)
            {
                return;
            }

            string sDateTime =
                DateTime.Now.Add(timer - TimeSpan.FromSeconds(maxTime))
                .ToString("O");
            ClientDataCache.SetLastTimeWithId(uniqueID, sDateTime);
        }
    }
}
