/*
 * Keeps notification badges in step with game state: the lucky-wheel spin, normal and epic box
 * tickets, and claimable daily quests and achievements. Awake subscribes to GameUnit,
 * AchievementHandler and DailyQuestHandler events. Start runs every check once, so the badges
 * match the saved state before any event fires. Completion events turn the quest badges on, and
 * claim events turn them off only when the handlers report nothing left to claim. The spin badge
 * follows a 30-minute cooldown saved in PlayerPrefs, counted down every frame through UniRx when
 * no spin ticket is held.
 */
using Elite.Data;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class NotificationUIAuto : MonoBehaviour
{
    /// <summary>
    /// Static handle to the first instance that awakes; OnDestroy clears it.
    /// </summary>
    public static NotificationUIAuto instance;

    public GameObject objNotifySpin;
    public GameObject objNotifyNormalBox;
    public GameObject objNotifyEpicBox;
    public GameObject objNotifyQuest;
    public GameObject objNotifyTabQ1;
    public GameObject objNotifyTabQ2;
    public GameObject objNotifyTabA1;
    public GameObject objNotifyTabA2;

    System.TimeSpan timer;

    DateTime lastRewardTime;

    /// <summary>
    /// Round-trip date format. The saved time must be written in this same format, or ParseExact
    /// throws.
    /// </summary>
    const string FMT = "O";

    DateTime now;

    /// <summary>
    /// Spin cooldown in seconds, which is 30 minutes.
    /// </summary>
    int maxTime = 1800;

    private void Awake()
    {
        if(instance == null)
        {
            instance = GetComponent<NotificationUIAuto>();
        }
        GameUnit.NormalBoxTicketUpdateSuccess += HandleNormalBox;
        GameUnit.EpicBoxTicketUpdateSuccess += HandleEpicBox;

        AchievementHandler.AchievementComplete += OnAchievementComplete;
        DailyQuestHandler.DailyquestCompleted += OnDailyQuestComplete;


        AchievementHandler.AchievementClaim += OnAchievementClaim;
        DailyQuestHandler.DailyQuestClaimed += OnDailyQuestClaim;
    }

    // Start is called before the first frame update
    void Start()
    {
        CheckFirstTimerSpin();
        HandleNormalBox();
        HandleEpicBox();
        OnAchievementClaim();
        // These arguments only satisfy the handler's signature; OnDailyQuestClaim does not read
        // them.
        OnDailyQuestClaim(DailyQuestType.Booters, 0, 0);
    }

    /// <summary>
    /// Lets callers outside the events recheck both quest badges.
    /// </summary>
    public void CheckQuestAndAchievement()
    {
        OnAchievementClaim();
        OnDailyQuestClaim(DailyQuestType.Booters, 0, 0);
    }

    private void OnDestroy()
    {
        instance = null;
        GameUnit.NormalBoxTicketUpdateSuccess -= HandleNormalBox;
        GameUnit.EpicBoxTicketUpdateSuccess -= HandleEpicBox;

        AchievementHandler.AchievementComplete -= OnAchievementComplete;
        DailyQuestHandler.DailyquestCompleted -= OnDailyQuestComplete;

        AchievementHandler.AchievementClaim -= OnAchievementClaim;
        DailyQuestHandler.DailyQuestClaimed -= OnDailyQuestClaim;

        // Ends any running spin countdown, so its UniRx subscription does not outlive the object.
        if (checkTimerFirst != null) checkTimerFirst.Dispose();
    }

    public CompositeDisposable checkTimerFirst;
    public void CheckFirstTimerSpin()
    {
        // A value of zero, which is also what GetInt returns for a missing key, means the wheel
        // was never opened, so the badge shows at once.
        if (PlayerPrefs.GetInt("FirstOpenLuckyWheel") == 0)
        {
            objNotifySpin.SetActive(true);
        }
        else
        {
            string strLastTime = PlayerPrefs.GetString("TimerLuckyWheel");
            now = DateTime.Now;


            if (!string.IsNullOrEmpty(strLastTime))
            {
                lastRewardTime = DateTime.ParseExact(strLastTime, FMT, System.Globalization.CultureInfo.InvariantCulture);

                // Remaining time is the last reward time plus 1800 s minus now. A reward 600 s ago
                // leaves 1200 s; one 2000 s ago gives -200 s, and the badge shows.
                timer = (lastRewardTime - now).Add(TimeSpan.FromSeconds(maxTime));

            }
            else timer = TimeSpan.FromSeconds(0);

            if (timer.TotalSeconds > 0)
            {
                // A held spin ticket shows the badge even during the cooldown.
                if (PersistentSingleton<GameUnit>.Instance.SpinTicketNumber > 0)
                {
                    objNotifySpin.SetActive(true);
                }
                else
                {
                    objNotifySpin.SetActive(false);
                    checkTimerFirst = new CompositeDisposable();
                    Observable.EveryUpdate().Subscribe(_ =>
                    {
                        // Unscaled time keeps the countdown running when timeScale is zero. At
                        // zero or below, the subscription disposes itself and the badge appears.
                        timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));

                        if (timer.TotalSeconds <= 0)
                        {
                            checkTimerFirst.Dispose();
                            objNotifySpin.SetActive(true);
                        }
                    }).AddTo(checkTimerFirst);
                }
            }
            else
            {
                objNotifySpin.SetActive(true);
            }
        }
    }

    void HandleNormalBox()
    {
        // The badge shows while at least one normal box ticket is held. This check reruns on every
        // ticket update event.
        if (PersistentSingleton<GameUnit>.Instance.NormalBoxTicketNumber > 0)
        {
            objNotifyNormalBox.SetActive(true);
        }
        else
        {
            objNotifyNormalBox.SetActive(false);
        }
    }

    void HandleEpicBox()
    {
        if (PersistentSingleton<GameUnit>.Instance.EpicBoxTicketNumber > 0)
        {
            objNotifyEpicBox.SetActive(true);
        }
        else
        {
            objNotifyEpicBox.SetActive(false);
        }
    }

    void HandleQuestComplete()
    {
    }

    void OnDailyQuestComplete()
    {
        // Completion shows the top-level badge and both daily-quest tab badges.
        if (objNotifyQuest.activeInHierarchy == false)
        {
            objNotifyQuest.SetActive(true);
        }
        objNotifyTabQ1.SetActive(true);
        objNotifyTabQ2.SetActive(true);
    }

    void OnAchievementComplete()
    {
        if (objNotifyQuest.activeInHierarchy == false)
        {
            objNotifyQuest.SetActive(true);
        }
        objNotifyTabA1.SetActive(true);
        objNotifyTabA2.SetActive(true);
    }

    void OnDailyQuestClaim(DailyQuestType kind, int starReward, int gemReward)
    {
        // The top-level badge hides only when neither achievements nor daily quests have anything
        // to claim. The tab badges hide when daily quests alone have nothing to claim.
        if (CheckAchievementAndDailyQuestClaim() == false)
        {
            objNotifyQuest.SetActive(false);
        }
        if (PersistentSingleton<DailyQuestHandler>.Instance.CheckCanClaim() == false)
        {
            objNotifyTabQ1.SetActive(false);
            objNotifyTabQ2.SetActive(false);
        }
    }

    void OnAchievementClaim()
    {
        if (CheckAchievementAndDailyQuestClaim() == false)
        {
            objNotifyQuest.SetActive(false);
        }
        if (PersistentSingleton<AchievementHandler>.Instance.CheckCanClaim() == false)
        {
            objNotifyTabA1.SetActive(false);
            objNotifyTabA2.SetActive(false);
        }
    }

    bool CheckAchievementAndDailyQuestClaim()
    {
        bool canClaim = false;
        if (PersistentSingleton<AchievementHandler>.Instance.CheckCanClaim() || (PersistentSingleton<DailyQuestHandler>.Instance.CheckCanClaim()))
        {
            canClaim = true;
        }
        return canClaim;
    }
}
