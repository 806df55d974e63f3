/*
 * Runs the in-game UI for one level scene: pause and resume with a realtime countdown, the
 * wave-transition panel, the extra-life offer after death, and the scene changes that end a level.
 * Start subscribes to LevelManagerCore state changes, copies player values into EndGameUI and
 * routes victory or game over to a result scene chosen by the active scene name. Rewarded ads go
 * through WatchAds, which stores checkReWard so OnRewardedCompleted and OnRewardedClosed know
 * whether the ad was for the transition (0) or the extra life (1). Several panels run while
 * Time.timeScale is 0, so their timers use realtime waits or tweens with SetUpdate(true).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Tween = DG.Tweening.Tween;

public class UIManager : SgkSingleton<UIManager>
{
    public ScreenMgr.ScreenManager screenManager;
    public ScreenMgr.BaseScreen loadWave;
    public ScreenMgr.BaseScreen pauseScreen;
    public ScreenMgr.BaseScreen themMangScreen;
    public ScreenMgr.BaseScreen PauseGame;
    public ScreenMgr.BaseScreen ResumeGame;
    public Text textCountDownTime;
    public Text textChuyenCanh;
    public Text textReFill;
    public Text textThemMang;
    public string stringChuyenCanh;
    /// <summary>
    /// Inverted flag: true while gameplay runs and Escape may pause; Pause sets it false and the
    /// Wait countdown sets it back to true.
    /// </summary>
    bool pause = true;
    public Animation animBarHp;
    public Image KhungChuyencanh;
    public Button PayLoadWave;
    public Image KhungThemMang;
    public Button ButtonPayGem;
    public Image HpBarBoss;
    public Image BarBoss;
    /// <summary>
    /// Set by Extralife; once true, a later game over in a regular scene skips the extra-life offer
    /// and goes straight to GameOver.
    /// </summary>
    bool usedAd = false;
    public Text textStars;
    [HideInInspector]
    public int numberEnemy = 0;
    /// <summary>
    /// 0 when the pending rewarded ad is for the wave transition, 1 when it is for the extra life;
    /// set by WatchAds and read by both ad callbacks.
    /// </summary>
    int checkReWard;
    /// <summary>
    /// Static, so it keeps counting across scene loads within one session; Restart and Menu use it
    /// to space interstitials.
    /// </summary>
    public static int coutAds = 0;


    /// <summary>
    /// Menu returns counted toward the interstitial threshold, loaded from and saved back to
    /// ClientDataCache.CheckShowAds.
    /// </summary>
    int checkAds;

    /// <summary>
    /// Scaled seconds since Start, summed in Update and sent with every play-time log.
    /// </summary>
    private float timerPlay;
    public AirCraftKind thisKind;

    bool isFinishVideo;
    public bl_SceneLoader bl;

    /// <summary>
    /// Panels looked up by path in Start; the Escape handling in Update reads their active state.
    /// </summary>
    GameObject countDown;
    GameObject panelSetting;
    GameObject extraLifePanel;
    GameObject refusePanel;
    Coroutine corountineCountDownChoiThu;
    /// <summary>
    /// Removes the ad handlers only if Start added them.
    /// </summary>
    void OnDestroy()
    {
        if (isAddEventIronsource) {
            rewardedAdsCompleted -= OnRewardedCompleted;
            rewardedAdsClosed -= OnRewardedClosed;
        }
    }
    void Start()
    {
        stringChuyenCanh = ScriptLocalization.ingame_textChuyenCanh;
        checkAds = ClientDataCache.CheckShowAds;

        // Builds the delegates that WatchAds hands to IronSourceManager; both fields start null,
        // so these additions create them.
        rewardedAdsCompleted += OnRewardedCompleted;
        rewardedAdsClosed += OnRewardedClosed;
        isAddEventIronsource = true;

        thisKind = EliteNewSingleton<AirCraftHandler>.Instance.GetChoosingAirCraft();

        // textStars shows the gemLoadWave cost that PayStar charges.
        textStars.text = PersistentSingleton<GameStatistic>.Instance.gemLoadWave.ToString();
        // Buttons whose cost the player cannot cover are hidden once here; the pay methods still
        // check the balance themselves.
        HideButtonPayGem();
        HideButtonPayStar();
       
        
        // Every state other than Ready first copies player values into EndGameUI; only Victory and
        // GameOver then change the UI or scene.
        SgkSingleton<LevelManagerCore>.Instance.OnGameStateChange += (state) =>
        {
            
            if (state == GameStateType.Ready)
            {
                
            }
            else
            {
                if (SceneManager.GetActiveScene().name == "Demo")
                {
                    EndGameUI.playerHp = 500;
                    EndGameUI.playerMaxHp = 500;
                }
                else {
                    // Max HP is the fuel upgrade bonus plus the aircraft's start fuel, each
                    // truncated to int: ratioplus 2.5 at upgrade level 3 gives 7.5, so 7, and
                    // startFuel 100 makes 107.
                    float ratioFuel = UpgradeFuelSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Fuel)).ratioplus * UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Fuel);
                    float startFuel = AirCraftInfoSheet.Get((int)thisKind).startFuel;
                    EndGameUI.playerHp = QuickAccess.Player.Health.CurrentHP;
                    EndGameUI.playerMaxHp = (int)ratioFuel + (int)startFuel;
                }

                EndGameUI.playerStar = QuickAccess.Player.State.Star;
                EndGameUI.totalGem = QuickAccess.Player.State.Gem;

                if (state == GameStateType.Victory)
                {
                    // Damage is turned off so nothing can hurt the player during the exit
                    // animation.
                    QuickAccess.Player.Health.playerCanTakeDamage = false;
                    PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(numberEnemy, DailyQuestType.DestroyEnemies);
                    PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(AchievementType.DestroyEnemies,
                        numberEnemy);

                    // After 2.5 s the UI hides, shooting locks, and the player dips 4 units down
                    // in 0.5 s, then flies 9 units up in 2 s before the result scene loads.
                    this.Delay(2.5f, () =>
                    {
                        gameObject.SetActive(false);
                        QuickAccess.Player.Attack.LockShot = true;
                        
                        QuickAccess.Player.Move.AutoMove((4) * Vector2.down, 0.5f, () =>
                        {
                            QuickAccess.Player.Move.AutoMove((9) * Vector2.up, 2f, () =>
                            {
                                // The result scene depends on the active scene name; any scene not
                                // listed goes to Win.
                                if(SceneManager.GetActiveScene().name == "Boss")
                                {
                                    SceneManager.LoadScene("EndBoss");
                                }
                                else if (SceneManager.GetActiveScene().name == "Choithu")
                                {
                                    ShowPopUpChoose.checkOpenUpgrade = true;
                                    SceneManager.LoadScene("Menu");
                                }
                                else if (SceneManager.GetActiveScene().name == "EndLess")
                                {
                                    
                                    EndEndLess.numberEnemyDestroy = numberEnemy;
                                    SceneManager.LoadScene("End EndLess");
                                }
                                else
                                {
                                    SceneManager.LoadScene("Win");
                                }
                                    
                            }).SetEase(Ease.InBack);
                        });
                    });
                    // Play time is logged at once, not after the delay.
                    FirebaseLogger.LogPlayTime(SceneManager.GetActiveScene().name, timerPlay);
                }
                else if (state == GameStateType.GameOver)
                {
                    // Boss, Choithu and EndLess never offer an extra life; Choithu goes back to
                    // the menu through Restart instead of a lose screen.
                    if( SceneManager.GetActiveScene().name == "Boss")
                    {
                        this.Delay(1f, () =>
                        {
                            SceneManager.LoadScene("EndBoss");
                        });
                        FirebaseLogger.LogPlayTime(SceneManager.GetActiveScene().name, timerPlay);
                    }
                    else if(SceneManager.GetActiveScene().name == "Choithu")
                    {
                        this.Delay(1f, () =>
                        {
                            Restart();
                        });
                    }
                    else if(SceneManager.GetActiveScene().name == "EndLess")
                    {
                        EndEndLess.numberEnemyDestroy = numberEnemy;
                        this.Delay(1f, () =>
                        {
                            SceneManager.LoadScene("End EndLess");
                        });
                        FirebaseLogger.LogPlayTime(SceneManager.GetActiveScene().name, timerPlay);
                    }
                    else
                    {

                        // The extra life is offered only until one has been granted.
                        if (usedAd)
                        {
                            Debug.LogError("state == GameStateType.GameOver");
                            GameOver();
                            FirebaseLogger.LogPlayTime(SceneManager.GetActiveScene().name, timerPlay);
                        }
                        else
                        {
                            this.Delay(1f, () =>
                            {
                                ShowThemMang();
                            });
                        }
                    }
                    
                }
            }
        };

        // Level ids are offset by mode: level 5 logs as 5 in mode 0, 1005 in mode 1 and 2005 in
        // any higher mode, with modePlay + 1 as the mode number.
        if (ShowPopUpChoose.modePlay == 0)
        {
            FirebaseLogger.LogLevelStart(ShowPopUpChoose.openLevel, ShowPopUpChoose.modePlay + 1);
            FirebaseLogger.LogLevelStart("Normal", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
        }
        else if (ShowPopUpChoose.modePlay == 1)
        {
            FirebaseLogger.LogLevelStart(ShowPopUpChoose.openLevel + 1000, ShowPopUpChoose.modePlay + 1);
            FirebaseLogger.LogLevelStart("Hard", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
        }
        else
        {
            FirebaseLogger.LogLevelStart(ShowPopUpChoose.openLevel + 2000, ShowPopUpChoose.modePlay + 1);
            FirebaseLogger.LogLevelStart("Crazy", ShowPopUpChoose.openLevel, LevelsMap.logLevelHighest);
        }

        // These paths must exist under an active object named UI; GameObject.Find returns null
        // otherwise and the .transform access throws, leaving Update without its panels.
        countDown = GameObject.Find("UI").transform.Find("ScreenManager/CountDown").gameObject;
        panelSetting = GameObject.Find("UI").transform.Find("ScreenManager/UIPanelSettings").gameObject;
        extraLifePanel = GameObject.Find("UI").transform.Find("ScreenManager/ThemMang").gameObject;
        refusePanel = GameObject.Find("UI").transform.Find("ScreenManager/LoadWave").gameObject;

        FirebaseLogger.FormatLevelName(ShowPopUpChoose.openLevel);
    }

    /// <summary>
    /// An ad closed during the transition still moves on to the next wave; one closed during the
    /// extra-life offer ends the game.
    /// </summary>
    void OnRewardedClosed()
    {   
        // Undoes the freeze WatchAds applied while the ad played.
        Time.timeScale = 1;
        
        switch (checkReWard)
        {
            case 0:
                Continue();
                break;

            case 1:
                Debug.LogError("GameOver();");
                GameOver();
                break;
        }
    }

    /// <summary>
    /// A finished ad grants its reward: full HP and the next wave for 0, a respawn for 1.
    /// </summary>
    void OnRewardedCompleted()
    {   
        Time.timeScale = 1;
       
        switch (checkReWard)
        {
            case 0:
                RewardVideo();
                break;

            case 1:
                Extralife();
                break;
        }
    }

    void Update()
    {
        timerPlay += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape pauses only during plain play, when no countdown, settings, extra-life or
            // LoadWave panel is up; otherwise it closes whichever of those panels is open.
            if (pause && !countDown.activeSelf && !panelSetting.activeSelf && !extraLifePanel.activeInHierarchy && !refusePanel.activeSelf)
            {
                Pause();
            }
            else if (!pause && panelSetting.activeSelf)
            {
                Resume();
            }
            else if (extraLifePanel.activeSelf)
            {
                SkipThemMang();
            }
            else if (refusePanel.activeSelf)
            {
                Continue();
            }
        }
    }

    void ShowThemMang()
    {
        // The game freezes while the offer is shown; the slide-in uses SetUpdate(true) so it still
        // runs at timeScale 0.
        Time.timeScale = 0;

        screenManager.Show(themMangScreen);
        KhungThemMang.rectTransform.DOAnchorPosY(272, 1f).SetUpdate(true).OnComplete(() =>
        {
            // The handle is kept so skipping, paying or watching an ad can stop the timer.
            coroutineCountDown = StartCoroutine(CoroutineCountDown(7));
        });
    }

    /// <summary>
    /// Counts with realtime waits because timeScale is 0: starting at 7 it shows 7, 6, and so on
    /// down to 0 over seven seconds, then declines the offer through SkipThemMang.
    /// </summary>
    IEnumerator CoroutineCountDown(int secondsLeft)
    {
        textThemMang.text = secondsLeft.ToString();

        while (secondsLeft > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            secondsLeft--;
            textThemMang.text = secondsLeft.ToString();
        }

        SkipThemMang();
    }

    /// <summary>
    /// Declines the extra life: stops the timer, unfreezes time, slides the panel away and ends the
    /// game unless a life was granted meanwhile.
    /// </summary>
    public void SkipThemMang()
    {
        if (coroutineCountDown != null)
        {
            StopCoroutine(coroutineCountDown);
        }
        Time.timeScale = 1;
        // This tween runs on scaled time, which is why timeScale is restored first.
        KhungThemMang.rectTransform.DOAnchorPosY(-272, 1f).OnComplete(() =>
        {
            KhungThemMang.gameObject.SetActive(false);
            if (!usedAd)
            {
                GameOver();
            }
        });
    }

    /// <summary>
    /// With too few gems nothing happens and the countdown keeps running.
    /// </summary>
    public void PayGemThemMang()
    {
        if (PersistentSingleton<GameUnit>.Instance.GemNumber >= PersistentSingleton<GameStatistic>.Instance.GemThemMang)
        {
            if (coroutineCountDown != null)
            {
                StopCoroutine(coroutineCountDown);
            }
            PersistentSingleton<GameUnit>.Instance.MinusGem(PersistentSingleton<GameStatistic>.Instance.GemThemMang);
            Extralife();
        }
    }

    void HideButtonPayGem()
    {
        if (PersistentSingleton<GameUnit>.Instance.GemNumber < PersistentSingleton<GameStatistic>.Instance.GemThemMang)
        {
            ButtonPayGem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides this UI and loads the Lose scene after 2 s.
    /// </summary>
    void GameOver()
    {
        gameObject.SetActive(false);
        this.Delay(2f, () =>
        {
            SceneManager.LoadScene("Lose");
        });
        FirebaseLogger.LogPlayTime(SceneManager.GetActiveScene().name, timerPlay);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && screenManager.Current == screenManager.defaultScreen)//khi nhan home hoac pause thi che do auto pause 
        {
            Pause();
        }
    }

    /// <summary>
    /// Time stays frozen until the end of the Wait countdown that Resume starts.
    /// </summary>
    public void Pause()
    {
        pause = false;
        Time.timeScale = 0;
        screenManager.Show(PauseGame);
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    /// <summary>
    /// Returns to the menu through bl_SceneLoader and counts toward interstitial ads, the same way
    /// Menu does.
    /// </summary>
    public void Restart()
    {
        System.GC.Collect();
        ShowPopUpChoose.checkOpenUpgrade = true;
        bl.LoadLevel("Menu");
        // The first three returns (checkAds 0, 1, 2) only raise and save the counter; after that
        // two of every three returns show an ad: coutAds 1 and 2 show one, 3 does not.
        if (checkAds >= 3)
        {
            coutAds++;
            if(coutAds %3 != 0)
            {
                PersistentSingleton<IronSourceManager>.Instance.ShowInterstitialAd();
            }
            
        }
        else
        {
            checkAds++;
            ClientDataCache.CheckShowAds = checkAds;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        FirebaseLogger.LogButtonClick("Pause", "Menu");
    }

    public void Resume()
    {
        // StartCoroutine runs Wait up to its first yield right away, so ResumeGame is shown and
        // pause reset before Hide is called.
        StartCoroutine(Wait(ResumeGame));
        screenManager.Hide();
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    /// <summary>
    /// Shows 3, 2, 1, 0 in 0.8 s realtime steps, about 2.4 s, then unfreezes time and returns to
    /// the default screen.
    /// </summary>
    IEnumerator Wait(ScreenMgr.BaseScreen screen)
    {
        screenManager.Show(screen);
        pause = true;
        textCountDownTime.text = "3";
        yield return new WaitForSecondsRealtime(0.8f);
        textCountDownTime.text = "2";
        yield return new WaitForSecondsRealtime(0.8f);
        textCountDownTime.text = "1";
        yield return new WaitForSecondsRealtime(0.8f);
        textCountDownTime.text = "0";
        Time.timeScale = 1;
        screenManager.HideAllAndShow(screenManager.defaultScreen);
    }

    /// <summary>
    /// Same menu return and ad counting as Restart, but sets checkOpenUpgrade only when leaving
    /// Choithu.
    /// </summary>
    public void Menu()
    {
        if (SceneManager.GetActiveScene().name == "Choithu")
        {
            ShowPopUpChoose.checkOpenUpgrade = true;
        }
        System.GC.Collect();
        bl.LoadLevel("Menu");
        if (checkAds >= 3)
        {
            coutAds++;
            if (coutAds % 3 != 0)
            {
                PersistentSingleton<IronSourceManager>.Instance.ShowInterstitialAd();
            }
        }
        else
        {
            checkAds++;
            ClientDataCache.CheckShowAds = checkAds;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        FirebaseLogger.LogButtonClick("Pause", "Menu");
    }

    /// <summary>
    /// Opens the wave-transition panel: the player is held in place and made immune, the frame
    /// slides in, then the text types out over 3 s and the refill prompt appears.
    /// </summary>
    public void ShowChuyenCanh()
    {
        QuickAccess.Player.Move.AutoMove(QuickAccess.Player.transform.position, Vector2.zero, 1f);
        QuickAccess.Player.Health.playerCanTakeDamage = false;
        animBarHp.Play("barhpnhay");
        screenManager.Show(loadWave);
        
        KhungChuyencanh.rectTransform.DOAnchorPosY(0, 1f).OnComplete(() =>
        {
            textChuyenCanh.gameObject.SetActive(true);
            textChuyenCanh.DOText(stringChuyenCanh, 3f).OnComplete(() =>
            {
                textReFill.gameObject.SetActive(true);
            });
            StartCoroutine(LoopSound());
        });
    }

    /// <summary>
    /// Running total read by the loop condition in LoopSound.
    /// </summary>
    float time = 0;

    /// <summary>
    /// Plays the Gochu sound every 0.04 s of scaled time while time stays at or below 2.3, roughly
    /// 58 plays.
    /// </summary>
    IEnumerator LoopSound()
    {

        while (time <= 2.3f)
        {
            yield return new WaitForSeconds(0.04f);
            SoundBase._instance.PlayOne(SoundBase._instance.Gochu, 0.4f);
            time += 0.04f;
        }
    }

    /// <summary>
    /// Once set, later Continue calls do nothing, so Escape, an ad callback and a button together
    /// cannot start the next wave twice.
    /// </summary>
    bool checkContine;
    public void Continue()
    {
        Debug.LogError("Continue(): " + checkContine);
        if (!checkContine)
        {
            QuickAccess.Player.Health.playerCanTakeDamage = true;
            animBarHp.Play("barhpnorm");
            SgkSingleton<GameplayUI>.Instance.BarHp.enabled = true;
            // Called after WaveChuyenCanh set PoolCloud.onStop; this is the step that moves on
            // from the transition.
            SgkSingleton<PoolCloud>.Instance.MoveMidCloudAndNextWave();
            KhungChuyencanh.rectTransform.DOAnchorPosY(-540, 1.5f).OnComplete(() =>
            {
                KhungChuyencanh.gameObject.SetActive(false);
                screenManager.HideAllAndShow(screenManager.defaultScreen);
            });
            checkContine = true;
            FirebaseLogger.LogButtonClick("Chuyencanh", "Continue");
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }
    }

    /// <summary>
    /// Charges gemLoadWave gems, then refills HP and continues as a watched ad would; the click is
    /// logged even when the balance is too low.
    /// </summary>
    public void PayStar()
    {
        if (PersistentSingleton<GameUnit>.Instance.GemNumber >= PersistentSingleton<GameStatistic>.Instance.gemLoadWave)
        {

            PersistentSingleton<GameUnit>.Instance.MinusGem(PersistentSingleton<GameStatistic>.Instance.gemLoadWave);
            RewardVideo();
        }
        FirebaseLogger.LogButtonClick("Chuyencanh", "Tratien200star");
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    void HideButtonPayStar()
    {
        if (PersistentSingleton<GameUnit>.Instance.GemNumber < PersistentSingleton<GameStatistic>.Instance.gemLoadWave)
        {
            PayLoadWave.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// If no rewarded video is available, nothing is shown and the countdown keeps running, but the
    /// click is still logged.
    /// </summary>
    public void WatchAds(int check){
        checkReWard = check;
        if (IronSource.Agent.isRewardedVideoAvailable()){
            Debug.Log("In game show ads");

            if(check == 0){
                FirebaseLogger.LogVideoShowStart(ShowPopUpChoose.openLevel, "Admod", "Chuyencanh", "Themmau");
            }
            else if(check == 1){
                FirebaseLogger.LogVideoShowStart(ShowPopUpChoose.openLevel, "Admod", "Thua", "Themmang");
            }

            // Both handlers are passed in so IronSourceManager calls back into OnRewardedClosed or
            // OnRewardedCompleted.
            PersistentSingleton<IronSourceManager>.Instance.AddRewardedClosedListenner(rewardedAdsClosed);
             PersistentSingleton<IronSourceManager>.Instance.ShowRewardedAds(rewardedAdsCompleted);

            // Stops the extra-life timer so the offer does not expire while the ad plays.
            if (coroutineCountDown != null)
            {
                StopCoroutine(coroutineCountDown);
            }
            
            Time.timeScale = 0;
        }
        if(check == 0){
            FirebaseLogger.LogButtonClick("Chuyencanh", "WatchAds");
        }
        else if(check == 1){
            FirebaseLogger.LogButtonClick("Thua", "Themmang");
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    /// <summary>
    /// Refills HP to maxHP before moving on to the next wave.
    /// </summary>
    public void RewardVideo()
    {
        QuickAccess.Player.Health.CurrentHP = QuickAccess.Player.Health.maxHP;
        Continue();
    }

    /// <summary>
    /// Grants the extra life; setting usedAd makes later game overs go straight to GameOver, and
    /// the respawn and EndGameUI refresh run once the panel has slid out.
    /// </summary>
    public void Extralife()
    {
        usedAd = true;

        Time.timeScale = 1;
        KhungThemMang.rectTransform.DOAnchorPosY(-265, 1f).OnComplete(() =>
        {
            KhungThemMang.gameObject.SetActive(false);
            screenManager.HideAllAndShow(screenManager.defaultScreen);
            QuickAccess.Player.Health.Respawn();
            EndGameUI.playerHp = QuickAccess.Player.Health.CurrentHP;
            EndGameUI.playerMaxHp = QuickAccess.Player.Health.maxHP;
        });
    }

    /// <summary>
    /// True once Start has subscribed the ad handlers.
    /// </summary>
    bool isAddEventIronsource;
	
	 UnityAction rewardedAdsCompleted;

    UnityAction rewardedAdsClosed;
		
	Coroutine coroutineCountDown;

}
