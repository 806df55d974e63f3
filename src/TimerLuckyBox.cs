/*
 * Keeps a cooldown countdown for a timed reward on top of DailyRewardsCore. After the base class
 * loads the date, it reads the last claim time from PlayerPrefs and sets the remaining time to
 * last claim + maxTime - now. Each frame it advances the base class's now and counts the timer
 * down with unscaled time, raising onCanClaim once when the timer reaches zero. Claiming refills
 * the timer and saves it. Pausing or destroying saves a last-claim time worked back from the
 * timer, so the countdown resumes across sessions.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using NiobiumStudios;
using System.Globalization;
using UniRx;

public class TimerLuckyBox : DailyRewardsCore<TimerLuckyBox>
{

    // ===========================================================
    // Constants
    // ===========================================================

    const string TIMED_REWARDS_TIME = "TimerLuckyBox";
    /// <summary>
    /// The round-trip "O" pattern lets ParseExact with the invariant culture read back exactly the
    /// string TrySaveTime writes.
    /// </summary>
    const string FMT = "O";

    // ===========================================================
    // Fields
    // ===========================================================
    public float maxTime = 3600f;
    [HideInInspector]
    public DateTime lastRewardTime;
    [HideInInspector]
    public TimeSpan timer;

    public static OnCanClaim onCanClaim;
    public static OnClaimPrize onClaimPrize;
    bool canClaim = false;
    // ===========================================================
    // Methods for/from SuperClass/Interfaces
    // ===========================================================

    private void Start()
    {
        // The sheet value replaces the inspector value before the timer is built, so every later
        // use of maxTime sees the sheet's cooldown.
        maxTime = LuckyBoxSheet.Get(0).timeFreeCooldown;
        StartCoroutine(InitializeTimer());
    }
    IEnumerator InitializeTimer()
    {
        yield return StartCoroutine(InitializeDate());
        if (isErrorConnect)
        {
            onInitialize(true, errorMessage);
        }
        else
        {
            string dateText = PlayerPrefs.GetString(TIMED_REWARDS_TIME);
            if (!string.IsNullOrEmpty(dateText))
            {
                lastRewardTime = DateTime.ParseExact(dateText, FMT, CultureInfo.InvariantCulture);
                // Example: last claim at 10:00, now 10:20, maxTime 3600 gives -20 min + 60 min =
                // 40 min left; if more than maxTime has passed, the timer is negative and the
                // first UpdateTimer marks the reward claimable.
                timer = lastRewardTime - now;
                timer = timer.Add(TimeSpan.FromSeconds(maxTime));
            }
            else
            {
                // No saved claim means a zero timer, so the first update after initialization
                // makes the reward claimable.
                timer = TimeSpan.FromSeconds(0.0f);
            }
            onInitialize(false, string.Empty);
        }
        // The subscription starts after the date load on both the error and success paths, and
        // AddTo(this) ties its lifetime to this component.
        Observable.EveryUpdate().Subscribe(_ => UpdateTimer()).AddTo(this);
    }

    void UpdateTimer()
    {
        if (!isInitialized) return;
        // now is moved forward locally by real frame time, so it keeps tracking the clock without
        // reloading the date.
        now = now.AddSeconds(Time.unscaledDeltaTime);
        if (!canClaim)
        {
            timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
            // Because canClaim stays true until ClaimReward or ResetCoolDown clears it, onCanClaim
            // fires once per cooldown rather than every frame.
            if (timer.TotalSeconds <= 0)
            {
                canClaim = true;
                if (onCanClaim != null)
                {
                    onCanClaim();
                }
            }
        }

    }
    void TrySaveTime()
    {
        try
        {
            // This inverts InitializeTimer: lastReward = now + timer - maxTime. For example, 40
            // min left of 60 saves now - 20 min. A DateTime pushed out of range is logged instead
            // of saved.
            TimeSpan time = timer - TimeSpan.FromSeconds(maxTime);
            DateTime lastReward = now.Add(time);
            PlayerPrefs.SetString(TIMED_REWARDS_TIME, lastReward.ToString(FMT));
        }
        catch (ArgumentOutOfRangeException err)
        {
            Debug.Log(err);
        }

    }
    // ===========================================================
    // Methods
    // ===========================================================
    void OnDestroy()
    {
        TrySaveTime();
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            TrySaveTime();
        }
    }
    public void ClaimReward(int rewardIdx)
    {
        timer = TimeSpan.FromSeconds(maxTime);
        // Saves after the timer is refilled, so the stored claim time is this claim.
        TrySaveTime();
        canClaim = false;

        if (onClaimPrize != null)
        {
            onClaimPrize(rewardIdx);
        }
    }

    /// <summary>
    /// Deletes the saved claim so the next start also begins claimable, then makes the reward
    /// claimable now and notifies listeners.
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteKey(TIMED_REWARDS_TIME);
        canClaim = true;
        timer = TimeSpan.FromSeconds(0.0f);
        if (onCanClaim != null)
        {
            onCanClaim();
        }
    }

    /// <summary>
    /// Sets the flag without touching the timer; UpdateTimer then stops counting and raises no
    /// onCanClaim for this cooldown.
    /// </summary>
    public void CanClaimTimed()
    {
        canClaim = true;
    }

    /// <summary>
    /// Clears the flag so UpdateTimer resumes counting the existing timer down.
    /// </summary>
    public void ResetCoolDown()
    {
        canClaim = false;
    }

    public bool GetClaim()
    {
        return canClaim;
    }

    // ===========================================================
    // Inner and Anonymous Classes
    // ===========================================================
    public delegate void OnCanClaim();
    public delegate void OnClaimPrize(int index);
}
