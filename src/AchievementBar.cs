/*
 * Shows one achievement's progress and reward and lets the player claim it. SetupFirstTime must
 * run first: it reads the record for typeA from AchievementHandler into data and sets the
 * localized name, then ChangeUIAchievement redraws the bar. The claim button calls ClaimReward,
 * which tells the handler to claim, redraws, and optionally plays a gem animation. onTop records
 * whether the goal is reached, and AchievementManager uses it to sort the bars.
 */
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using MEC;
using Sirenix.OdinInspector;
using ZenveZa;
using Sound;
using UnityEngine;
using UnityEngine.UI;

public class AchievementBar : MonoBehaviour
{
    #region Member Variables ---------------------------------------------------

    
    public Image IconReward;
    public Image IconA;
    public Text txtNameA;
    public Image imgProcessA;
    public Text processA;
    public Text txtValueRewardA;
    public Button btnGetReward;
    public AchievementType typeA;
    /// <summary>
    /// True once progress reaches the goal; only ChangeUIAchievement sets it.
    /// </summary>
    [ReadOnly]public bool onTop;
    public AchievementImp data;

    #endregion
    public bool isSpawnUI;
    public Transform parrentGemSpawnUI;
    public Transform gemSpawnUIObj;
    public RectTransform rectCloneSpawnUI;
    /// <summary>
    /// Gate for ClaimReward: it is false for 0.17 seconds after each claim.
    /// </summary>
    bool delayClaimAchievement = true;
   




    #region Unity Callbacks ----------------------------------------------------
    private void Awake()
    {
        
        // Overrides any inspector value, so the gem animation always spawns under this bar.
        parrentGemSpawnUI = this.transform;

        // Each click claims first and then plays the click sound.
        btnGetReward.onClick.AddListener(() =>
        {
            ClaimReward();
            SoundBase.instance.PlayOne(SoundBase.instance.Click);
        });
    }
    #endregion

    #region PublicMethods ------------------------------------------------------

    public void SetupFirstTime()
    {
        // Indexes the handler's list by the enum's integer value, so typeA must be within the
        // list's range.
        data = PersistentSingleton<AchievementHandler>.Instance.achievements[(int)typeA];
        // Only values 0 to 5 get a name; any other value leaves the text as it was.
        switch ((int)typeA)
        {
            case 0:
                txtNameA.text = ScriptLocalization.achievement_mission_1;
                break;
            case 1:
                txtNameA.text = ScriptLocalization.achievement_mission_2;
                break;
            case 2:
                txtNameA.text = ScriptLocalization.achievement_mission_3;
                break;
            case 3:
                txtNameA.text = ScriptLocalization.achievement_mission_4;
                break;
            case 4:
                txtNameA.text = ScriptLocalization.achievement_mission_5;
                break;
            case 5:
                txtNameA.text = ScriptLocalization.achievement_mission_6;
                break;

        }
        ChangeUIAchievement();
    }

    #endregion
    #region PrivateMethods -----------------------------------------------------

    /// <summary>
    /// Reads progress from data, so SetupFirstTime must have assigned it.
    /// </summary>
    private void ChangeUIAchievement()
	{
        var numberCurrentOfAchievement = data.numberCurrentOfAchievement;
        var missonA = PersistentSingleton<AchievementHandler>.Instance.GetNumberOfMission(typeA); ;
        // Reaching or passing the goal marks the bar complete and shows the claim button. For
        // example, 10 of 10 shows the button, and 9 of 10 hides it.
        if (numberCurrentOfAchievement >= missonA)
        {
            onTop = true;
            btnGetReward.gameObject.SetActive(true);
            IconA.sprite = AchievementManager.instance.iconAComplete;
        }
        else
        {
            onTop = false;
            btnGetReward.gameObject.SetActive(false);
            IconA.sprite = AchievementManager.instance.iconAUnComplete;
        }

		processA.text = numberCurrentOfAchievement + "/" + missonA;
		// The ratio is capped at 1, so 15 of 10 gives 1 and 3 of 10 gives 0.3.
		float fillAmount = Mathf.Clamp01(System.Convert.ToSingle(numberCurrentOfAchievement) / System.Convert.ToSingle(missonA));
		// The tween has zero duration, so the bar jumps to the value without animating.
		imgProcessA.DOFillAmount(fillAmount, 0);

        // reward UI
        Debug.Log(PersistentSingleton<AchievementHandler>.Instance.achievements[(int)typeA].rewardStar);

        // A negative rewardStar shows the gem icon; zero or more shows the star icon.
        if (PersistentSingleton<AchievementHandler>.Instance.achievements[(int)typeA].rewardStar < 0)
        {
            IconReward.sprite = AchievementManager.instance.iconGem;
            IconReward.SetNativeSize();
        }
        else
        {
            IconReward.sprite = AchievementManager.instance.iconStar;
            IconReward.SetNativeSize();
        }
        txtValueRewardA.text = PersistentSingleton<AchievementHandler>.Instance.GetNumberOfReward(typeA).ToString();
        
        // reward UI
    }

    private void ClaimReward()
    {
        // Clicks during the 0.17 second window are ignored, so one burst of taps claims only once.
        if(delayClaimAchievement)
        {
            delayClaimAchievement = false;
            PersistentSingleton<AchievementHandler>.Instance.ClaimAchivement(typeA);
            // Redraws straight away, because the claim may change progress, the goal or the
            // button's visibility.
            ChangeUIAchievement();

            if(isSpawnUI)
            {
                var g = PoolSpawnMoney.Instance.SpawnUI(gemSpawnUIObj,parrentGemSpawnUI,rectCloneSpawnUI);
                g.GetComponent<AnimMoneyUICtrl>().RunAnim();
            }


            Timing.CallDelayed(0.17f, () =>
            {
                delayClaimAchievement = true;
            });
        }
   
    }


    /// <summary>
    /// Odin's Button attribute exposes this in the inspector. It adds 50 progress and redraws the
    /// bar.
    /// </summary>
    [Button]
    private void Cheat()
    {
        PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(typeA, 50);
        ChangeUIAchievement();
    }

    
    #endregion
}
