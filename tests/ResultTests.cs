/*
 * Checks what the game does once a level, boss fight or endless run ends, and what the trial plane
 * leaves behind. Finish sets the static values a finished level hands on to the result screen,
 * such as the open level, HP, stars, gems and kill and spawn counts, then loads a result scene.
 * Assertions then read saved totals from GameUnit, LevelsMap, quests and achievements, and read
 * the screen through Shown. The later tests start from the menu with clicks, let real fights run
 * and use Until to wait for the scene that ends each one. All of this state is static or held by
 * singletons, so every test relies on Play.Fresh having reset it.
 */
using System.Collections.Generic;
using System.Linq;
using Elite.Data;
using UnityEngine;
using Xunit;
using ZenveZa;

namespace Game.Tests
{
    /// <summary>Level results, boss fights, endless mode and the trial plane.</summary>
    public class ResultTests
    {
        public ResultTests()
        {
            // xUnit builds a new instance for every test, so this reset runs before each one.
            Play.Fresh();
        }

        /// <summary>What a finished level hands on (HP of 60, kills of 20 spawned), then its result screen.</summary>
        static List<string> Finish(string scene, int level, int hp = 60, int star = 30, int killed = 20, int gem = 0)
        {
            ShowPopUpChoose.openLevel = level;
            EndGameUI.playerHp = hp;
            EndGameUI.playerMaxHp = 60;
            EndGameUI.playerStar = star;
            EndGameUI.totalGem = gem;
            // Both dictionaries are cleared before one key is set, so counts left by an earlier
            // Finish in the same test do not add to this run's.
            LevelManagerCore.enemyKilled.Clear();
            LevelManagerCore.enemySpawned.Clear();
            LevelManagerCore.enemyKilled["Enemy"] = killed;
            // Spawned is always 20, so killed 20 means every enemy died and killed 0 means none
            // did.
            LevelManagerCore.enemySpawned["Enemy"] = 20;
            // Loads the result scene and then waits 4 seconds. The returned log lines let callers
            // look for entries such as CSEndlessScore.
            return Play.Run($"call SceneManager.LoadScene \"{scene}\"", "wait 4");
        }

        /// <summary>
        /// Returns the text after "path: " on the first matching show line, so
        /// "Canvas/EndGameUI/Stars: \"30\"" gives "\"30\"". It returns null when nothing matches,
        /// which the tests read as the object not being shown.
        /// </summary>
        static string Shown(string path) => Host.Player.ShowLines().FirstOrDefault(l => l.StartsWith(path + ": "))?.Substring(path.Length + 2);
        static int Stars => GameUnit.Instance.StarNumber;
        /// <summary>
        /// Quest progress is found by casting the quest kind to an index into dailyQuestImps.
        /// </summary>
        static int Quest(DailyQuestType kind) => DailyQuestHandler.Instance.dailyQuestImps[(int)kind].process;

        // ---------------- the level result ----------------
        [Fact]
        public void LevelWonPaysFirstObjectivesOpensTheNextLevelAndDoublesWithAnAd()
        {
            // Level 5 is won with 50 of 60 HP and all 20 kills, which meets all three objectives.
            Finish("Win", 5, hp: 50);
            // The reward sheet is read at one less than the level, here 4 for level 5, as the next
            // test also does with 1 for level 2.
            int reward = RewardWhenCompleteMissionSheet.Get(4).normal;
            // The 30 stars the level carried, plus one objective reward for each of the three
            // medals earned.
            Assert.Equal(30 + 3 * reward, Stars);
            Assert.Equal(3, GameUnit.Instance.MedalNumber);
            Assert.Equal(3, AchievementHandler.Instance.achievements[(int)AchievementType.TotalCollectedMedals].numberCurrentOfAchievement);
            // The code 111 marks all three objectives met. The next test shows how each digit is
            // earned.
            Assert.Equal(111, LevelsMap.GetLevelCode(5, 0));
            // The highest level moves to 6, one past the level just won.
            Assert.Equal(6, LevelsMap.GetLevelHighest(0));
            Assert.Equal(1, Quest(DailyQuestType.MissionsComplete));
            Assert.Equal(1, Quest(DailyQuestType.NormalIsEasy));
            Assert.Equal("\"30\"", Shown("Canvas/EndGameUI/Stars"));
            Assert.Equal("\"" + reward + "\"", Shown("Canvas/EndGameUI/Objectives/Kills95/Reward"));
            Play.Run("click Canvas/EndGameUI/X2Star", "wait 2");
            // The ad adds only the level's 30 stars again, not the objective rewards: 60 + 3 ×
            // reward.
            Assert.Equal(60 + 3 * reward, Stars);
            // The doubling works once, after which the button stays not interactable.
            Assert.Equal("[button, not interactable]", Shown("Canvas/EndGameUI/X2Star"));
            Play.Run("click Canvas/EndGameUI/Next", "wait 1");
            Assert.Equal("Menu", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ObjectivesPayOnlyTheFirstTimeAndTheCodeKeepsEarlierGoals()
        {
            int reward = RewardWhenCompleteMissionSheet.Get(1).normal;
            // Each run gives HP, kills and the expected code. A win alone gives 100, full HP adds
            // 110, and all kills at low HP still gives 111 because digits earned before are kept.
            var runs = new (int hp, int killed, int code)[] { (10, 0, 100), (60, 0, 110), (10, 20, 111), (60, 20, 111) };
            int stars = 0, medals = 0;
            foreach (var run in runs)
            {
                Finish("Win", 2, run.hp, killed: run.killed);
                // Only medals that are new compared with those already paid earn rewards. The
                // fourth run repeats code 111, so it pays nothing extra and adds only its 30
                // stars.
                int paid = LevelsMap.GetMedal(run.code) - medals;
                stars += 30 + paid * reward;
                medals += paid;
                Assert.Equal(run.code, LevelsMap.GetLevelCode(2, 0));
                Assert.Equal(stars, Stars);
                Assert.Equal(medals, GameUnit.Instance.MedalNumber);
            }
            // Four wins of the same level still count as one completed mission for the daily
            // quest.
            Assert.Equal(1, Quest(DailyQuestType.MissionsComplete));
        }

        [Fact]
        public void LevelLostAddsTheStarsOnlyAndPlaysTheLostSound()
        {
            // A loss at 0 HP with 5 of 20 kills.
            Finish("Lose", 3, hp: 0, star: 25, killed: 5);
            Assert.Equal(25, Stars);
            // A loss leaves the level code at 0 and does not unlock the next level.
            Assert.Equal(0, LevelsMap.GetLevelCode(3, 0));
            Assert.Equal(1, LevelsMap.GetLevelHighest(0));
            Assert.Equal("Lose", SoundBase._instance.GetComponent<AudioSource>().lastOneShot.name);
            // A loss offers no star-doubling ad.
            Assert.Null(Shown("Canvas/EndGameUI/X2Star"));
            Play.Run("click Canvas/EndGameUI/Restart", "wait 1");
            Assert.Equal("Menu", Play.Scene);
            // Restart goes back to the menu with checkOpenUpgrade set, so the menu opens on the
            // upgrades.
            Assert.True(ShowPopUpChoose.checkOpenUpgrade);
        }

        [Fact]
        public void InterstitialsNoneForTheFirstThreeExitsThenTwoOfEveryThree()
        {
            var shown = new List<int>();
            // There are seven exits. The expected counts are 0,0,0 for the first three, then
            // 1,1,0,1, which is two out of every three from the fourth exit on.
            foreach (var end in new[] { "Lose", "Lose", "End EndLess", "Lose", "End EndLess", "Win", "Lose" })
            {
                // Taking the difference in shown interstitials isolates the ad, if any, that this
                // one exit showed.
                int before = IronSource.Agent.InterstitialsShown;
                Finish(end, 1);
                // The endless result leaves through its own Menu button, while the other result
                // scenes use Next.
                Play.Run(end == "End EndLess" ? "click Canvas/EndEndLess/Menu" : "click Canvas/EndGameUI/Next", "wait 1");
                shown.Add(IronSource.Agent.InterstitialsShown - before);
            }
            Assert.Equal(new[] { 0, 0, 0, 1, 1, 0, 1 }, shown);
            // After the seven exits the saved ad counter holds 3.
            Assert.Equal(3, ClientDataCache.CheckShowAds);
        }

        [Fact]
        public void RatingPromptOncePastLevelFourAndLevelOnePassed()
        {
            // Winning level 1 records that level one was passed, which is one condition for the
            // rating prompt.
            Finish("Win", 1);
            Assert.Equal(1, ClientDataCache.PassLv1);
            Finish("Win", 4);
            // No prompt appears at level 4. It first shows after level 5.
            Assert.Null(Shown("Canvas/EndGameUI/Rating/Text"));
            Finish("Win", 5);
            Assert.Equal("\"Do you like the game?\"", Shown("Canvas/EndGameUI/Rating/Text"));
            Play.Run("click Canvas/EndGameUI/Rating/RateLow");
            // After a low rating the prompt text changes to a thank-you.
            Assert.StartsWith("\"Thank you", Shown("Canvas/EndGameUI/Rating/Text"));
            Finish("Win", 6);
            // Once answered, the prompt does not return on later wins.
            Assert.Null(Shown("Canvas/EndGameUI/Rating/Text"));
        }

        // ---------------- boss and endless results ----------------
        [Fact]
        public void BossResultAddsGemsAndStarsAndReturnsToTheMenu()
        {
            // The boss result pays its stars and gems as they are, with no objective rewards.
            Finish("EndBoss", 1, star: 40, gem: 7);
            Assert.Equal(40, Stars);
            Assert.Equal(7, GameUnit.Instance.GemNumber);
            Assert.Equal("\"7\"", Shown("Canvas/EndBoss/Gems"));
            Play.Run("click Canvas/EndBoss/Menu", "wait 1");
            Assert.Equal("Menu", Play.Scene);
        }

        [Fact]
        public void EndlessKeepsOnlyAHigherBestAndReopensTheEndlessPanel()
        {
            // A static count of destroyed enemies that the endless result reads.
            EndEndLess.numberEnemyDestroy = 25;
            Play.Run("call LevelManagerCore.Score 900");
            var log = Finish("End EndLess", 1, star: 40, gem: 7);
            // A new best score of 900 is logged as CSEndlessScore and saved to OnlineCache.Score.
            Assert.Contains(log, l => l.Contains("CSEndlessScore"));
            Assert.Equal(900, OnlineCache.Score);
            Assert.Equal(25, EndlessQuestHandler.Instance.CurrentEnemy);
            Assert.Equal((40, 7), (Stars, GameUnit.Instance.GemNumber));
            Assert.Equal("\"NEW\"", Shown("Canvas/EndEndLess/NewScore/Text"));
            Play.Run("click Canvas/EndEndLess/Menu", "wait 2");
            Assert.Contains(ZUIManager.Instance.OpenPopups, p => p.name == "UIFightEndLess");
            // A lower score of 500 afterwards must neither be logged nor replace the best, and
            // must not show the NEW label.
            Play.Run("call LevelManagerCore.Score 500");
            log = Finish("End EndLess", 1);
            Assert.DoesNotContain(log, l => l.Contains("CSEndlessScore"));
            Assert.Equal(900, OnlineCache.Score);
            Assert.Null(Shown("Canvas/EndEndLess/NewScore/Text"));
            // 50 is the 25 destroyed enemies counted in each of the two runs, added together.
            Assert.Equal("\"50/100\"", Shown("Canvas/EndEndLess/Progress"));
        }

        // ---------------- the modes, from the menu ----------------
        const string PlayButton = "click Canvas/GroupUpgrade/Hangar/BtnPlay";
        /// <summary>
        /// Touches at x 540, drags to x 1040 at the same height and releases. Callers split it on
        /// '|' into three commands. With it, the boss survives and the trial plane takes damage.
        /// </summary>
        const string Aside = "touch 540 480|drag 1040 480|release";

        /// <summary>Runs until the scene changes (at most the given seconds).</summary>
        static void Until(string scene, float seconds)
        {
            // Waits in half-second steps until the scene appears or the time runs out, for example
            // at most 24 waits for 12 seconds. The assert then fails if the scene never came.
            for (float t = 0; t < seconds && Play.Scene != scene; t += 0.5f) Play.Run("wait 0.5");
            Assert.Equal(scene, Play.Scene);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BossFightShowsItsBarTakesDamageAndEndsInEndBossWonOrLost(bool flyAside)
        {
            // The 15 medals added first let the boss fight open from the menu.
            Play.Run("call GameUnit.AddMedal 15", "click Canvas/MainMenu/BtnFightBoss", "click Canvas/PanelPlayFightBoss/Play", PlayButton, "wait 0.5");
            Assert.Equal("Boss", Play.Scene);
            // Entering the fight raises the saved boss-fight count to 2.
            Assert.Equal(2, ClientDataCache.NumberFightBoss);
            if (flyAside) Play.Run(Aside.Split('|'));
            Play.Run("wait 1");
            // One second into the fight, the item pool holds one item.
            Assert.Equal(1, PathologicalGames.PoolManager.Pools["ItemPool"].Count);
            Play.Run("wait 3");
            var boss = Object.FindObjectOfType<BossPlane>();
            // The bar reads 0.37 when the plane stays under the boss and 0.87 when it has flown
            // aside, because less damage landed.
            Assert.Equal(flyAside ? "fill 0.87" : "fill 0.37", Shown("UI/ScreenManager/HUD/BossBar/Hp"));
            if (flyAside)
            {
                // Disabled and enabled again, as a pool reuses it: its warning, and a drop timeStartLoop (2 s) later.
                boss.gameObject.SetActive(false);
                boss.gameObject.SetActive(true);
                int items = PathologicalGames.PoolManager.Pools["ItemPool"].Count;
                Play.Run("wait 2.1");
                // Re-enabling adds two pooled items within 2.1 seconds, just past the 2-second
                // loop start.
                Assert.Equal(items + 2, PathologicalGames.PoolManager.Pools["ItemPool"].Count);
            }
            Until("EndBoss", 12);
            // The boss is still alive at the end only when the plane flew aside.
            Assert.Equal(flyAside, boss.currentHP > 0);
            // the items the boss drops fall where it flies: the plane under it picks them up, EndBoss pays them
            Assert.Equal(flyAside, EndGameUI.playerStar + EndGameUI.totalGem == 0);
            Assert.Equal(EndGameUI.playerStar, GameUnit.Instance.StarNumber);
            // The destroyed-bosses achievement counts only a boss that was killed.
            Assert.Equal(flyAside ? 0 : 1, AchievementHandler.Instance.achievements[(int)AchievementType.DestroyBosses].numberCurrentOfAchievement);
            Play.Run("click Canvas/EndBoss/Menu", "wait 0.5");
            Assert.Equal("Menu", Play.Scene);
        }

        [Fact]
        public void EndlessAfterABossEntryGeneratesScaledWavesAndEndsInItsResult()
        {
            // The boss panel is opened and backed out of first, then the endless mode is chosen
            // from the menu.
            Play.Run("call GameUnit.AddMedal 15", "call OnlineCache.Name Pilot", "click Canvas/MainMenu/BtnFightBoss", "click Canvas/PanelPlayFightBoss/Play",
                "call ZUIManager.Back", "click Canvas/MainMenu/BtnEndLess", "call ShowPopUpChoose.FightEndLess", PlayButton, "wait 0.5");
            Assert.Equal("EndLess", Play.Scene);
            // Zeroed here so that the later range check and quest count cover only this run.
            EndEndLess.numberEnemyDestroy = 0;
            var hp = new HashSet<int>();
            // Runs on every engine update and collects the max HP of each living enemy into a set,
            // so repeated values count once.
            System.Action seen = () => hp.UnionWith(LevelManager.aliveEnemy.Select(e => e.maxHP));
            Engine.Updating += seen;
            Play.Run("wait 20");
            Engine.Updating -= seen;
            // Over 20 seconds, the enemies have exactly two max HP values, 30 and 45.
            Assert.Equal(new[] { 30, 45 }, hp.OrderBy(h => h));
            Assert.True(SgkSingleton<Bg>.Instance.BG2.activeSelf);
            Play.Run(Aside.Split('|'));
            Until("End EndLess", 20);
            Assert.Equal(LevelManagerCore.Score, OnlineCache.Score);
            // A whole run destroys at least 5 enemies and at most 100.
            Assert.InRange(EndEndLess.numberEnemyDestroy, 5, 100);
            Assert.Equal(EndEndLess.numberEnemyDestroy, EndlessQuestHandler.Instance.CurrentEnemy);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TrialFliesTheLockedPlaneAndUnlocksNothing(bool flyAside)
        {
            // Choosing level 1 and then Next in the hangar starts a trial of the next plane, in
            // the Choithu scene.
            Play.Run("call LevelsMap.ClickLevel 1", "click Canvas/GroupUpgrade/Hangar/Next", PlayButton, "wait 0.5");
            Assert.Equal("Choithu", Play.Scene);
            Assert.Equal("PlaneGrummanF4FWildcat(Clone)", ZenveZa.QuickAccess.Player.transform.name);
            if (flyAside) Play.Run(Aside.Split('|'));
            Play.Run("wait 4");
            // The plane's HP falls below 110 within 4 seconds only when it flew aside.
            Assert.Equal(flyAside, ZenveZa.QuickAccess.Player.Health.CurrentHP < 110);
            Until("Menu", 15);
            // Flying a plane on trial does not unlock it.
            Assert.False(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked);
            Play.Run("wait 0.2");
            Assert.Equal("GroupUpgrade", ZUIManager.Instance.CurActiveMenu.name);
            // The trial pays no stars and records no code for level 1.
            Assert.Equal((0, 0), (Stars, LevelsMap.GetLevelCode(1, 0)));
        }
    }
}
