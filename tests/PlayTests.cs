/*
 * Plays levels through the host's commands, from the hangar's play button to the Win or Lose
 * scene, checking health, score, panels, time scale and counters. Each test inherits PlayingTests,
 * so it starts as a new player and fails if an exception was logged. StartLevel runs optional menu
 * commands and then presses play; StartLevelWith first unlocks and picks a plane. Shown returns
 * the text of one UI object from the "show" listing, or null when it is hidden. Timings rely on
 * "wait" running game time, so waits and expected values go together.
 */
using System.Linq;
using Elite.Data;
using UnityEngine;
using Xunit;
using ZenveZa;
using Player = ZenveZa.QuickAccess.Player;

namespace Game.Tests
{
    /// <summary>Playing a level, from the hangar's play button to "Win" or "Lose".</summary>
    public class PlayTests : PlayingTests
    {
        /// <summary>
        /// Prefixes for the in-level HUD, the refill panel shown between waves, and the extra-life
        /// panel shown at zero HP.
        /// </summary>
        internal const string Hud = "UI/ScreenManager/HUD/";
        const string Refill = "UI/ScreenManager/LoadWave/Khung/";
        const string ExtraLife = "UI/ScreenManager/ThemMang/Khung/";

        /// <summary>Runs the commands in the menu, then presses the hangar's play button.</summary>
        internal static void StartLevel(params string[] inMenu)
        {
            // Menu commands run before play, so mode, level, gems or upgrades are in place when
            // the level loads.
            Play.Run(inMenu);
            // The 0.1 s wait lets the level scene load and spawn the player.
            Play.Run("call ZUIManager.OpenMenu GroupUpgrade", "click Canvas/GroupUpgrade/Hangar/BtnPlay", "wait 0.1");
        }

        /// <summary>StartLevel with the plane unlocked and picked in the hangar.</summary>
        internal static void StartLevelWith(AirCraftKind plane, params string[] inMenu) =>
            StartLevel(inMenu.Concat(new[] { "call AirCraftHandler.UnlockAirCraft " + plane, "call ZUIManager.OpenMenu GroupUpgrade",
                "call StepBarSelectPlane.OpenSelectPlane " + (int)plane }).ToArray());

        /// <summary>What `show` prints for the UI object at the path, or null when it is not shown.</summary>
        static string Shown(string path) =>
            Play.Run("show").Where(l => l.StartsWith(path + ": ")).Select(l => l.Substring(path.Length + 2)).FirstOrDefault();

        /// <summary>The finger goes down mid-screen and drags the plane by dx pixels (relative mode).</summary>
        internal static void DragBy(int dx) => Play.Run("release", "touch 540 480", $"drag {540 + dx} 480");

        /// <summary>
        /// Counters are read by casting the enum to an index, so these lists must be in enum order.
        /// </summary>
        static int Quest(DailyQuestType kind) => DailyQuestHandler.Instance.dailyQuestImps[(int)kind].process;
        static int Achievement(AchievementType kind) => AchievementHandler.Instance.achievements[(int)kind].numberCurrentOfAchievement;

        // ---------------- the jobs, each from the menu ----------------
        [Fact]
        public void TheHangarStartsTheChosenLevelWithTheChosenPlane()
        {
            // Mode 1 with level 4 loads Level4 as the hard level; the Hellcat starts with 120 HP.
            StartLevelWith(AirCraftKind.GrummanF6FHellcat, "call ShowPopUpChoose.modePlay 1", "call ShowPopUpChoose.openLevel 4");
            Assert.Equal("Level4", Play.Scene);
            Assert.Equal(4, ClientDataCache.OpenLevelHard);
            Assert.Equal("PlaneGrummanF6FHellcat(Clone)", Player.transform.name);
            Assert.Equal(120, Player.Health.CurrentHP);
            Assert.Equal("\"name_level 4 - name_HARD\"", Shown(Hud + "StartLevel/Level"));
        }

        [Fact]
        public void ThePlaneFollowsTheFingerOrTheDragWithinTheScreen()
        {
            // In Touch mode the plane goes to the finger: x = (810 − 540) / 540 × 2.8125 = 1.406,
            // printed as 1.41.
            StartLevel("call SettingHandler.ChangeControlType Touch");
            Play.Run("touch 810 480", "wait 0.1");
            Assert.Equal("(1.41, -3.50, 0.00)", Player.transform.position.ToString());
            Play.Run("release", "call SettingHandler.ChangeControlType Relative");
            // In Relative mode a drag moves the plane by the same scale times 1.25: −120 px gives
            // 1.41 − 0.78 ≈ 0.63.
            DragBy(-120);
            Assert.Equal(1.41f - 120 / 540f * 2.8125f * 1.25f, Player.transform.position.x, 2);
            // Dragging 540 px more would pass the edge, so x is clamped at 2.8125.
            DragBy(540);
            Assert.Equal(2.8125f, Player.transform.position.x, 3);
        }

        [Fact]
        public void BulletsKillTheEnemiesForTheScore()
        {
            // Three seconds kill the three enemies of the first wave at 30 points each, 90 in
            // total, with one pooled explosion per kill.
            StartLevel();
            Play.Run("wait 3");
            Assert.Equal("\"SCORE: 90\"", Shown(Hud + "Score"));
            Assert.Equal(3, LevelManagerCore.enemyKilled["Enemy"]);
            Assert.Equal(3, UIManager.Instance.numberEnemy);
            Assert.Equal(3, PathologicalGames.PoolManager.Pools["ExplosionPool"].Count);
        }

        /// <summary>Takes a few hits in the first wave, then stays under the enemies until the refill panel.</summary>
        static void ToTheRefillPanelHurt()
        {
            // Moving 230 px left for 2.5 s puts the plane in the enemies' fire; it then moves back
            // and waits 9 s for the refill panel.
            StartLevel();
            DragBy(-230);
            Play.Run("wait 2.5");
            DragBy(230);
            Play.Run("wait 9");
        }

        [Fact]
        public void ClearedWavesLeadToTheRefillPanelAndOn()
        {
            // The panel appears with the wave cleared, clouds stopped and HP at 80; without gems
            // no PayGem offer shows.
            ToTheRefillPanelHurt();
            Assert.Equal(3, LevelManagerCore.enemyKilled["Enemy"]);
            Assert.True(PoolCloud.Instance.onStop);
            Assert.Equal(80, Player.Health.CurrentHP);
            Assert.Null(Shown(Refill + "PayGem"));
            // Paying stars does not heal, and a touch leaves the plane at the origin, so movement
            // stays locked.
            Play.Run("call UIManager.PayStar", "touch 900 900", "wait 0.5");
            Assert.Equal(80, Player.Health.CurrentHP);
            Assert.Equal(Vector3.zero, Player.transform.position);
            // The ad heals to 100, unlocks movement and starts the next wave, which contains a gem
            // enemy.
            Play.Run("click " + Refill + "WatchAd", "wait 1.5");
            Assert.Equal(100, Player.Health.CurrentHP);
            Assert.False(Player.Move.LockMove);
            Assert.Null(Shown(Refill + "Continue"));
            Assert.Contains(LevelManager.aliveEnemy, e => e.name.StartsWith("EnemyGem"));
        }

        [Fact]
        public void TheRefillPanelSellsAFullHealForGems()
        {
            // With 30 gems the offer shows a price of 20; paying heals fully and leaves 10 gems.
            Play.Run("call GameUnit.AddGem 30");
            ToTheRefillPanelHurt();
            Assert.Equal("\"20\"", Shown(Refill + "PayGem/Price"));
            Play.Run("click " + Refill + "PayGem");
            Assert.Equal((100, 10), (Player.Health.CurrentHP, GameUnit.Instance.GemNumber));
            Assert.Equal(Vector3.zero, Player.transform.position);
        }

        [Fact]
        public void HitsEmptyTheHpBarAndTheUnpaidExtraLifeEndsInLose()
        {
            StartLevel();
            // The HP bar's fill is HP / 100 with two decimals in the invariant culture, for
            // example 60 HP gives "fill 0.60".
            DragBy(-230);
            Play.Run("wait 4");
            Assert.Equal("fill " + (Player.Health.CurrentHP / 100f).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), Shown(Hud + "HpBar"));
            Play.Run("wait 4");
            // At 0 HP time stops and the extra-life panel opens, with no gem offer since there are
            // no gems.
            Assert.Equal(0, Player.Health.CurrentHP);
            Assert.Equal(0, Time.timeScale);
            Assert.Null(Shown(ExtraLife + "PayGem"));
            int left = int.Parse(Shown(ExtraLife + "Time").Trim('"'));
            // Paying without gems revives nothing, and the countdown still drops by 3 while
            // Time.timeScale is 0.
            Play.Run("call UIManager.PayGemThemMang", "wait 3");
            Assert.Equal(0, Player.Health.CurrentHP);
            Assert.Equal($"\"{left - 3}\"", Shown(ExtraLife + "Time"));
            // When the countdown runs out the game goes to Lose.
            Play.Run("wait 7");
            Assert.Equal("Lose", Play.Scene);
        }

        [Fact]
        public void TheSkillHitsEveryEnemyClearsTheirBulletsAndCoolsDown()
        {
            StartLevel();
            DragBy(-230);
            // After 2.2 s in the line of fire three enemies and their bullets are on screen.
            Play.Run("wait 2.2");
            Assert.Equal(3, LevelManager.aliveEnemy.Count);
            Assert.NotEmpty(SgkBullet.onScreenBulletList);
            // The skill removes every enemy and bullet, slows time to 0.1 and starts a cooldown
            // that has just begun (fill 0.95).
            Play.Run("click " + Hud + "Skill");
            Assert.Empty(LevelManager.aliveEnemy);
            Assert.Empty(SgkBullet.onScreenBulletList);
            Assert.Equal(0.1f, Time.timeScale);
            Assert.Equal("[button, not interactable]", Shown(Hud + "Skill"));
            Assert.Equal("fill 0.95", Shown(Hud + "Skill/CoolDown"));
            Assert.Equal(1, Quest(DailyQuestType.Skills));
            Assert.Equal(1, Achievement(AchievementType.ActiveSkills));
            // After one second time is back to full speed.
            Play.Run("wait 1");
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void TheBoosterBringsTheF38sWingmenAndPickedStarsShow()
        {
            // The booster is bought and chosen in the menu, which counts toward the daily Booters
            // quest.
            StartLevel("call PowerUpHandler.AddPowerUpNumber Booters 1", "call ZUIManager.OpenMenu GroupUpgrade",
                "click Canvas/GroupUpgrade/Boosters/BoosterBooters");
            Assert.Equal(1, Quest(DailyQuestType.Booters));
            var guns = Object.FindObjectOfType<WingmanBooster>().guns;
            // Firing the booster turns on the wingman guns and hides the HUD button.
            Play.Run("click " + Hud + "Booster");
            Assert.True(guns.activeSelf);
            Assert.Null(Shown(Hud + "Booster"));
            DragBy(-230);
            Play.Run("wait 4");
            // Picked-up stars show on the HUD; the guns are off again by the fifth second.
            Assert.Equal("\"40\"", Shown(Hud + "Stars"));
            Play.Run("wait 1");
            Assert.False(guns.activeSelf);
        }

        [Fact]
        public void PauseStopsTimeAndResumeCountsThreeTwoOne()
        {
            StartLevel();
            // Escape pauses at time scale 0, and clicks on the HUD report that the settings panel
            // covers it.
            Play.Run("key Escape");
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("covered", Play.Run("click " + Hud + "Skill")[0]);
            // Resume counts down from 3 while time stays stopped, then restores time and hides the
            // countdown.
            Play.Run("click UI/ScreenManager/UIPanelSettings/Resume");
            Assert.Equal("\"3\"", Shown("UI/ScreenManager/CountDown/Time"));
            Play.Run("wait 0.8");
            Assert.Equal("\"2\"", Shown("UI/ScreenManager/CountDown/Time"));
            Assert.Equal(0, Time.timeScale);
            Play.Run("wait 1.7");
            Assert.Equal(1, Time.timeScale);
            Assert.Null(Shown("UI/ScreenManager/CountDown/Time"));
            // Restart from the pause panel goes back to the Menu scene.
            Play.Run("click " + Hud + "Pause", "click UI/ScreenManager/UIPanelSettings/Restart", "wait 0.1");
            Assert.Equal("Menu", Play.Scene);
        }

        [Fact]
        public void VictoryFliesOffToWinWithTheResults()
        {
            StartLevel();
            // Twelve seconds reach the refill panel; Continue and four more seconds clear the
            // second wave, for 6 kills.
            Play.Run("wait 12", "click " + Refill + "Continue", "wait 4");
            Assert.Equal(6, UIManager.Instance.numberEnemy);
            Assert.Equal(6, Quest(DailyQuestType.DestroyEnemies));
            Assert.Equal(6, Achievement(AchievementType.DestroyEnemies));
            // The plane flies off and the Win scene gets full HP with no stars or gems picked up.
            Play.Run("wait 5");
            Assert.Equal("Win", Play.Scene);
            Assert.Equal((100, 100, 0, 0), (EndGameUI.playerHp, EndGameUI.playerMaxHp, EndGameUI.playerStar, EndGameUI.totalGem));
        }

        // ---------------- rules and branches ----------------
        [Theory]
        [InlineData("trial boss endless", "Choithu")]
        [InlineData("boss endless", "Boss")]
        [InlineData("endless", "EndLess")]
        [InlineData("", "Level7")]
        public void LoadingRoutesTheTrialThenBossThenEndlessThenTheLevel(string flags, string scene)
        {
            // The flags are set on the statics directly: trial wins over boss, boss over endless,
            // endless over the level.
            GameStatistic.Instance.isChoosingLockingAirCraft = flags.Contains("trial");
            ShowPopUpChoose.isFightBoss = flags.Contains("boss");
            ShowPopUpChoose.isFightEndLess = flags.Contains("endless");
            ShowPopUpChoose.modePlay = 2;
            ShowPopUpChoose.openLevel = 7;
            Play.Run("call UnityEngine.SceneManagement.SceneManager.LoadScene Loading", "wait 0.1");
            Assert.Equal(scene, Play.Scene);
            // Only the plain level route records level 7 as the crazy level opened in mode 2.
            Assert.Equal(scene == "Level7" ? 7 : 0, ClientDataCache.OpenLevelCrazy);
            // The endless flag stays set only when another route took priority.
            Assert.Equal(flags.Contains("endless") && scene != "EndLess", ShowPopUpChoose.isFightEndLess);
        }

        [Fact]
        public void BulletDamageFollowsThePlaneAndTheUpgrade()
        {
            // The Wildcat with two damage upgrades deals 15 per bullet, so the first enemy's 30 HP
            // drops to 15.
            StartLevelWith(AirCraftKind.GrummanF4FWildcat, Enumerable.Repeat("call UpgradePlayer.Upgrade BulletDamage", 2).ToArray());
            var first = LevelManager.aliveEnemy[0];
            // Frames are stepped until the first hit lands or 60 frames pass.
            for (int frame = 0; frame < 60 && first.currentHP == 30; frame++) Engine.Step();
            Assert.Equal(30 - 15, first.currentHP);
        }

        [Theory]
        [InlineData(0, 30)]
        [InlineData(1, 60)]
        [InlineData(2, 120)]
        public void EnemyHpScalesWithTheMode(int mode, int hp)
        {
            // Enemy HP doubles with each mode: 30, 60, 120.
            StartLevel("call ShowPopUpChoose.modePlay " + mode);
            Assert.Equal(hp, LevelManager.aliveEnemy[0].maxHP);
        }

        [Theory]
        [InlineData("WatchAd", 25)]
        [InlineData("PayGem", 5)]
        public void TheExtraLifeIsOfferedOnceForGemsOrAnAd(string choice, int gemsLeft)
        {
            StartLevel("call GameUnit.AddGem 25");
            // Setting HP to 0 opens the extra-life panel; the ad keeps all 25 gems, while gems
            // cost 20 and leave 5.
            Play.Run("call PlayerHealth.CurrentHP 0", "wait 2.5", "click " + ExtraLife + choice, "wait 1.1");
            Assert.Equal((100, gemsLeft), (Player.Health.CurrentHP, GameUnit.Instance.GemNumber));
            Play.Run("wait 3");
            Assert.Equal("Level1", Play.Scene);
            // A second death offers nothing: time keeps running and the game goes to Lose.
            Play.Run("call PlayerHealth.CurrentHP 0", "wait 1.5");
            Assert.Equal(1, Time.timeScale);
            Play.Run("wait 1");
            Assert.Equal("Lose", Play.Scene);
        }

        [Fact]
        public void AnAdClosedUnwatchedContinuesUnhealedOrEndsTheGame()
        {
            ToTheRefillPanelHurt();
            // TestSkips makes the ad close unwatched: play continues without healing.
            Play.Run("call IronSourceEvents.TestSkips True", "click " + Refill + "WatchAd", "wait 1.5");
            Assert.Equal(80, Player.Health.CurrentHP);
            Assert.Null(Shown(Refill + "Continue"));
            // A skipped ad on the extra-life panel ends the game.
            Play.Run("call PlayerHealth.CurrentHP 0", "wait 2.5", "click " + ExtraLife + "WatchAd", "wait 2.5");
            Assert.Equal("Lose", Play.Scene);
        }

        [Fact]
        public void TheBoosterSetsTheBulletLevelByPlaneForTheItemTime()
        {
            // On the Wildcat the booster raises the bullet level to 2 and turns on auto fire for
            // the second weapon.
            StartLevelWith(AirCraftKind.GrummanF4FWildcat, "call PowerUpHandler.AddPowerUpNumber Booters 1", "call PowerUpHandler.ChoosePowerUp Booters");
            Play.Run("click " + Hud + "Booster");
            Assert.Equal(2, Player.Attack.BulletLevel);
            Assert.True(((PlayerAttack)Player.Attack).weaponSystem[1].autoFire);
            // The item lasts 5 s; after it the bullet level is back to 0 and the timer is hidden.
            Assert.Equal("\"5.0\"", Shown(Hud + "ItemIcon/Time"));
            Play.Run("wait 5.1");
            Assert.Equal(0, Player.Attack.BulletLevel);
            Assert.Null(Shown(Hud + "ItemIcon/Time"));
        }
    }
}
