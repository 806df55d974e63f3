/*
 * Lazily created singleton that turns a timestamp stored in PlayerPrefs into remaining cooldown
 * time. SaveTime stores now + currentTimer - maxTime in round-trip "O" format. The Create methods
 * compute stored - now + maxTime, which is the saved remainder minus the time elapsed since
 * saving. When the key is missing, CreateTimerFirstOpen returns zero and CreateTimerCoolDown
 * returns the full maxTime.
 */
using System;
using System.Globalization;
using UnityEngine;

public class TimerCoolDown
{
    private static TimerCoolDown _instance;

    private TimerCoolDown()
    {
    }

    private DateTime lastRewardTime;
    private string lastRewardTimeStr;

    private const string FMT = "O";

    private DateTime now;

    public static TimerCoolDown Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimerCoolDown();
            }

            return _instance;
        }
    }

    public TimeSpan CreateTimerFirstOpen(string nameKey, int maxTime)
    {
        lastRewardTimeStr = PlayerPrefs.GetString(nameKey);

        now = DateTime.Now;
        if (!string.IsNullOrEmpty(lastRewardTimeStr))
        {
            // ParseExact throws a FormatException if the stored string is not in "O" format.
            lastRewardTime = DateTime.ParseExact(lastRewardTimeStr, FMT, CultureInfo.InvariantCulture);
            // Goes negative once more than the saved remainder has elapsed; the value is returned
            // unclamped.
            return (lastRewardTime - now).Add(TimeSpan.FromSeconds(maxTime));
        }

        return TimeSpan.FromSeconds(0);
    }

    public TimeSpan CreateTimerCoolDown(string nameKey, int maxTime)
    {
        lastRewardTimeStr = PlayerPrefs.GetString(nameKey);
        now = DateTime.Now;
        if (!string.IsNullOrEmpty(lastRewardTimeStr))
        {
            lastRewardTime = DateTime.ParseExact(lastRewardTimeStr, FMT, CultureInfo.InvariantCulture);
            return (lastRewardTime - now).Add(TimeSpan.FromSeconds(maxTime));
        }

        return TimeSpan.FromSeconds(maxTime);
    }

    public TimeSpan AddTime(int time)
    {
        return TimeSpan.FromSeconds(time);
    }

    /// <summary>
    /// Example: 600 s left of 3600 stores now - 3000 s; read 100 s later it gives -3000 - 100 +
    /// 3600 = 500 s.
    /// </summary>
    public void SaveTime(string nameKey, TimeSpan currentTimer, int maxTime)
    {
        now = DateTime.Now;
        PlayerPrefs.SetString(nameKey, now.Add(currentTimer - TimeSpan.FromSeconds(maxTime)).ToString(FMT));
    }
}
