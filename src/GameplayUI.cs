/*
 * Runs the in-level HUD. Start sets the skill cooldown from the scene: Demo uses a fixed 20 and
 * plays the intro text, and other scenes derive it from aircraft and upgrade data. Start also
 * shows the Bosster button if that power-up was chosen, places the skill button, fills the level
 * banner and star rewards, and subscribes to player events for the star count, HP bar and
 * bullet-level item icon. Update runs the item timer. UseSkill starts a once-per-second
 * CountDownTimeSkill invoke that locks the skill button until the cooldown has ticked down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameplayUI : SgkSingleton<GameplayUI>
{
    public System.Action CallBackWingMan;
    [SerializeField] public Text starText;
    [SerializeField] public Text gemText;
    [SerializeField] public Text textLevel;
    [SerializeField] public Image[] RateStar;
    [SerializeField] public Text[] textMiss;
    [SerializeField] public Button skillButton;
    [SerializeField] public RectTransform skillButtonRectTransform;
    /// <summary>
    /// Mirrored local positions shared by PositionButtonSkill for the initial layout and
    /// ChangePositionButtonSkill for later settings changes.
    /// </summary>
    private static Vector3 leftGroupSkillPosition = new Vector3(-280, -250, 0);
    private static Vector3 rightGroupSkillPosition = new Vector3(280, -250, 0);
    [SerializeField] public Image BarHp;
    [SerializeField] public Text itemTime;
    /// <summary>
    /// Numeric format for the item timer, one decimal place: 3.46 is shown as "3.5".
    /// </summary>
    private string clock = "0.0";
    [SerializeField] public Image itemIcon;
    [SerializeField] public Sprite[] listIcon;
    private float itemCountDownTime;
    [SerializeField] public GameObject StartLevel;
    public string[] introdemo;
    [SerializeField] public Text introdemo1;
    [SerializeField] public Text introdemo2;
    [SerializeField] public GameObject[] ShowStartLevel;

    private int starToAdd;

    [SerializeField] public Button Bosster;
    [SerializeField] private float timeCoundDownSkillMax ;
    [SerializeField] private float timeCoundDownSkillCur ;
    public AirCraftKind thisKind;
    public Image timeCountDownItemIcon;
    /// <summary>
    /// Method name given to InvokeRepeating and CancelInvoke; it must match CountDownTimeSkill
    /// exactly, or the cooldown never ticks.
    /// </summary>
    private string CountDownTime = "CountDownTimeSkill";
    private int numberPlayBoss;
    // Use this for initialization
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Demo")
        {
            ShowPopUpChoose.modePlay = 0;
            ShowPopUpChoose.openLevel = 1;
            timeCoundDownSkillMax = 20;

            if (ShowStartLevel[1] != null)
            {
                ShowStartLevel[1].SetActive(true);
            }
            RunTextIntroDemo();
            if (StartLevel.activeInHierarchy)
            {
                // The 8.5 s banner outlasts the two intro tweens (2 s + 6 s = 8 s), so both texts
                // finish before the banner hides.
                Invoke("TimeOut", 8.5f);
            }
        }
        else
        {
            if (ShowStartLevel[0] != null)
            {
                ShowStartLevel[0].SetActive(true);
            }            
            if (StartLevel.activeInHierarchy)
            {
                Invoke("TimeOut", 2.5f);
            }
            float ratioTime = UpgradeSkillSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Skill)).ratioTime;
            float coolDownSkill = AirCraftInfoSheet.Get((int)thisKind).timeCoolDownSkill;
            // Each Skill upgrade level shortens the cooldown by ratioTime: base 30, level 4 and
            // ratio 1.5 give 30 - 6 = 24.
            timeCoundDownSkillMax = coolDownSkill - UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Skill) * ratioTime;
        }  

        if (PowerUpHandler.Instance.GetPowerUp(PowerUpKind.Booters).isChoosing)
        {
            Bosster.gameObject.SetActive(true);
            DailyQuestHandler.Instance.PlusQuest(1, DailyQuestType.Booters);
            // Clearing isChoosing consumes the booster, so it is offered only in this run and
            // counted once for the daily quest.
            PowerUpHandler.Instance.GetPowerUp(PowerUpKind.Booters).isChoosing = false;
        }
        else
        {
            Bosster.gameObject.SetActive(false);
        }        

        // The cooldown starts full, but it only counts down after UseSkill starts the repeating
        // invoke.
        timeCoundDownSkillCur = timeCoundDownSkillMax;
        PositionButtonSkill();
        ShowTextStartLevel();
        // SettingHandler.SkillPositionChanged is static, so it is unsubscribed in OnDestroy to
        // avoid calling into a destroyed HUD.
        SettingHandler.SkillPositionChanged += ChangePositionButtonSkill;
        QuickAccess.Player.State.onAddStar += (x) => { UpdateStar(); };
        QuickAccess.Player.Health.onCurrentHPChange += (hpChange) => 
        {
            // The float casts keep the ratio fractional: 30 of 120 gives 0.25.
            BarHp.fillAmount = (float)QuickAccess.Player.Health.CurrentHP / (float)QuickAccess.Player.Health.maxHP;
        };

        QuickAccess.Player.Attack.onBulletLevelChange += (levelChange) =>

        {
            if (QuickAccess.Player.Attack.BulletLevel == 0)
            {
                itemTime.gameObject.SetActive(false);
                itemIcon.gameObject.SetActive(false);
            }                
            else
            {
                itemTime.gameObject.SetActive(true);
                itemIcon.gameObject.SetActive(true);
                // listIcon is indexed directly by bullet level, so it needs an entry for every
                // level in use.
                itemIcon.sprite = listIcon[QuickAccess.Player.Attack.BulletLevel];
                itemCountDownTime = QuickAccess.Player.State.itemActiveTime;
            }
        };
    }

    private void OnDestroy()
    {
        SettingHandler.SkillPositionChanged -= ChangePositionButtonSkill;
    }

    private void TimeOut()
    {
        StartLevel.SetActive(false);
    }
    /// <summary>
    /// Choithu and EndLess show nothing extra. Boss uses up one of NumberFightBoss. Every other
    /// scene gets stars and a reward label.
    /// </summary>
    private void ShowTextStartLevel(){
        if (SceneManager.GetActiveScene().name == "Choithu")
        {

        }
        else if (SceneManager.GetActiveScene().name == "EndLess")
        {
        }
        else if (SceneManager.GetActiveScene().name == "Boss")
        {
            numberPlayBoss = ClientDataCache.NumberFightBoss;
            numberPlayBoss = numberPlayBoss - 1;
            ClientDataCache.NumberFightBoss = numberPlayBoss;
        }
        else
        {
            int starCode = ClientDataCache.LevelStarCountConst;
            int clearedDigit = starCode / 100;
            int hpGoalDigit = (starCode - (clearedDigit * 100)) / 10;
            // Splits a three-digit code into one digit per star: 101 gives cleared 1, hp 0, kill
            // 1. A digit of 1 disables that star image and hides its reward text.
            int killGoalDigit = starCode - ((clearedDigit * 100) + (hpGoalDigit * 10));
            if (clearedDigit == 1)
            {
                RateStar[0].enabled = false;
                textMiss[0].gameObject.SetActive(false);
            }
            if (hpGoalDigit == 1)
            {
                RateStar[1].enabled = false;
                textMiss[1].gameObject.SetActive(false);
            }
            if (killGoalDigit == 1)
            {
                RateStar[2].enabled = false;
                textMiss[2].gameObject.SetActive(false);
            }            
                // modePlay 0 is labelled normal and 1 hard; any other value falls through to
                // crazy.
                if (ShowPopUpChoose.modePlay == 0)
                {
                    textLevel.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel.ToString()
                        + " - " + ScriptLocalization.name_NORMAL;
                }
                else if (ShowPopUpChoose.modePlay == 1)
                {
                    textLevel.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel.ToString()
                        + " - " + ScriptLocalization.name_HARD;
                }
                else
                {
                    textLevel.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel.ToString()
                        + " - " + ScriptLocalization.name_CRAZY;
                }


            switch (ShowPopUpChoose.modePlay)
            {
                case (int)StageMode.Normal:
                    // The reward row is openLevel - 1, so level 1 reads row 0. A mode outside the
                    // three cases leaves starToAdd unchanged.
                    starToAdd = RewardWhenCompleteMissionSheet.Get(ShowPopUpChoose.openLevel - 1).normal;
                    break;
                case (int)StageMode.Hard:
                    starToAdd = RewardWhenCompleteMissionSheet.Get(ShowPopUpChoose.openLevel - 1).hard;
                    break;
                case (int)StageMode.Crazy:
                    starToAdd = RewardWhenCompleteMissionSheet.Get(ShowPopUpChoose.openLevel - 1).crazy;
                    break;
            }
            // Every star shows the same reward amount.
            for (int i = 0; i < textMiss.Length; i++) 
            {
                textMiss[i].text = "+ " + string.Format("{0}", starToAdd);              
            }
        }
    }

    private void RunTextIntroDemo()
    {
        // Overwrites the first two entries, so introdemo must already hold at least two elements.
        introdemo[0] = I2.Loc.ScriptLocalization.ingame_introdemo_1;
        introdemo[1] = I2.Loc.ScriptLocalization.ingame_introdeomo_2;
        introdemo1.DOText(introdemo[0], 2, true, ScrambleMode.None, null)
            .OnComplete(() =>
            {
                introdemo2.DOText(introdemo[1], 6f, true, ScrambleMode.None, null);
            });
    }

    // Update is called once per frame
    void Update()
    {
        if (QuickAccess.Player.transform != null)
        {
            // count item
            if (QuickAccess.Player.Attack.BulletLevel != 0 && itemCountDownTime > 0 && !QuickAccess.Player.Move.LockMove)
            {
                itemCountDownTime -= Time.deltaTime;
                itemTime.text = itemCountDownTime.ToString(clock);
                // On the frame the timer drops below zero, BulletLevel returns to 0.
                if (itemCountDownTime < 0)
                {
                    QuickAccess.Player.Attack.BulletLevel = 0;
                }
            }

            //ClickSkillButton
            if (skillButtonRectTransform.gameObject != null && Time.frameCount % 10 == 0)
            {
                skillButtonRectTransform.gameObject.SetActive(!QuickAccess.Player.Move.LockMove);
            }
        }
    }

    public void UpdateStar()
    {
        starText.text = QuickAccess.Player.State.Star.ToString();
    }

    public void UseSkill()
    {
        if (!QuickAccess.Player.Move.LockMove)
        {
            QuickAccess.Player.Attack.UseSkill("default");

            skillButton.interactable = false;
            timeCountDownItemIcon.gameObject.SetActive(true);
            timeCoundDownSkillCur = timeCoundDownSkillMax;
            // Cancelling first keeps repeated uses from stacking two countdowns. With a delay of
            // 0, the first tick runs at once, so a cooldown of 20 takes ticks 0 to 19 to reach 0,
            // and the button re-enables at the tick at second 20 (in scaled time).
            CancelInvoke(CountDownTime);
            InvokeRepeating(CountDownTime, 0, 1);
            StartCoroutine(WaitUseSkill());
            DailyQuestHandler.Instance.PlusQuest(1, DailyQuestType.Skills);
            AchievementHandler.Instance.PlusAchievement(AchievementType.ActiveSkills, 1);
        }
    }

    IEnumerator WaitUseSkill()
    {
        // Slow motion at 0.1 for one real second; a realtime wait stops the slowdown from
        // lengthening itself.
        Time.timeScale = 0.1f;
        yield return new WaitForSecondsRealtime(1f);
        Time.timeScale = 1f;
    }

    private void CountDownTimeSkill()
    {
        
        if (timeCoundDownSkillCur > 0)
        {
            
            // Ticks are skipped while movement is locked, which extends the cooldown.
            if (!QuickAccess.Player.Move.LockMove)
            {
                timeCoundDownSkillCur--;
                // The fill shows the remaining fraction: 15 of 20 gives 0.75.
                timeCountDownItemIcon.fillAmount = timeCoundDownSkillCur / timeCoundDownSkillMax;
                skillButton.interactable = false;
            }
        }
        else
        {
            // The repeating invoke keeps running after reaching zero and reasserts the enabled
            // state on each tick.
            skillButton.interactable = true;
            timeCountDownItemIcon.gameObject.SetActive(false);
        }
    }

    public void UseBosster()
    {
        AirCraftKind airChoosing = AirCraftHandler.GetChoosingAirCraftOnGamePlay();

        // F38Lighting calls CallBackWingMan, which must be assigned elsewhere. Four kinds set a
        // fixed bullet level, and any other kind has no effect.
        switch (airChoosing)
        {
            case AirCraftKind.F38Lighting:
                CallBackWingMan();
                break;
            case AirCraftKind.GrummanF4FWildcat:
                QuickAccess.Player.Attack.BulletLevel = 2;
                break;
            case AirCraftKind.GrummanF6FHellcat:
                QuickAccess.Player.Attack.BulletLevel = 3;
                break;
            case AirCraftKind.F100:
                QuickAccess.Player.Attack.BulletLevel = 1;
                break;
            case AirCraftKind.Xp55:
                QuickAccess.Player.Attack.BulletLevel = 4;
                break;
            default:
                break;
        }

        // Hiding the button makes the booster single-use per level.
        Bosster.gameObject.SetActive(false);
    }

    private void ChangePositionButtonSkill(SkillPosition pos)
    {
        if (pos == SkillPosition.Left)
        {
            skillButtonRectTransform.localPosition = leftGroupSkillPosition;
        }
        else
        {
            skillButtonRectTransform.localPosition = rightGroupSkillPosition;

        }
    }

    private void PositionButtonSkill()
    {
        SkillPosition skillPosition = SettingHandler.Instance.GetSkillPosition();
        if (skillPosition == SkillPosition.Left)
        {
            skillButtonRectTransform.localPosition = leftGroupSkillPosition;
        }
        else
        {
            skillButtonRectTransform.localPosition = rightGroupSkillPosition;

        }
    }

}
