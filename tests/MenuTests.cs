/*
 * Checks the menu scene's wallet header, mode selection, level map, hangar purchases, boosters,
 * boss and endless entries, achievements, tutorial and notification badges by driving it with Play
 * command strings. Each test starts from Play.Fresh. Results are read either from the show dump
 * through Shown, where a null means the element is not shown, or from static members through
 * Play.Call as strings. Saved values are changed with call commands and then Menu reloads the
 * scene, so a test can see how the menu reacts when it opens with that state. TapLevel touches a
 * map point by projecting its world position to the screen, so it hits whatever the map would take
 * as that level's touch.
 */
using System;
using System.Linq;
using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The menu: wallet texts, modes, level map, hangar, boosters, entries, achievements, tutorial, badges.</summary>
    public class MenuTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so this reset runs before every test.
        /// </summary>
        public MenuTests() { Play.Fresh(); }

        /// <summary>What `show` prints for the path, or null when it is not shown.</summary>
        static string Shown(string path) => Play.Run("show").FirstOrDefault(l => l.StartsWith(path + ": "))?.Substring(path.Length + 2).Trim('"');

        /// <summary>
        /// Reloading lets state set by call commands take effect through the menu's own startup.
        /// The 1.5 s wait lets it settle.
        /// </summary>
        static void Menu() => Play.Run("call SceneManager.LoadScene Menu", "wait 1.5");

        static void NoTutorial()
        {
            // The saved flag is cleared before the reload, so the menu opens without the tutorial
            // covering its buttons.
            Play.Run("call ConvertPlayerPrefToSaveGame.SetInt FirstAchievementTut 0");
            Menu();
        }

        /// <summary>A finger tap on the map's level point.</summary>
        static void TapLevel(int n)
        {
            // The map's level list counts from zero, so level n is entry n - 1.
            var p = Camera.main.WorldToScreenPoint(LevelsMap._instance.levels[n - 1].position);
            // Invariant formatting keeps a decimal point in the coordinates whatever the machine's
            // culture. The release ends the touch, and the wait lets the menu react.
            Play.Run(FormattableString.Invariant($"touch {p.x} {p.y}"), "release", "wait 0.2");
        }

        /// <summary>
        /// The line's dot sprite is read from its first child's SpriteRenderer.
        /// </summary>
        static string Sprite(string line) => GameObject.Find("Map/Lines/" + line).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name;

        // ---------------- 1. currency texts ----------------
        [Fact]
        public void CurrencyTextsFollowTheWallet()
        {
            // 500 stars added and 200 taken leave the 300 checked below.
            Play.Run("call GameUnit.AddStar 500", "call GameUnit.AddGem 30", "call GameUnit.AddMedal 4", "call GameUnit.MinusStar 200");
            Assert.Equal("300", Shown("Canvas/Header/Star"));
            Assert.Equal("30", Shown("Canvas/Header/Gem"));
            Assert.Equal("4", Shown("Canvas/Header/Medal"));
            Assert.Empty(Engine.Errors);
        }

        // ---------------- 2. modes ----------------
        [Fact]
        public void ChosenModeLightsAndALockedModeShowsTheMedalsItNeeds()
        {
            Play.Run("click Canvas/Modes/ModeHard");
            Assert.Equal("notenoughmedal_please_collect20notenounghmedal_unlockhard", Shown("Canvas/PanelNotEnoughMedal/Text"));
            Play.Run("click Canvas/PanelNotEnoughMedal/Close", "click Canvas/Modes/ModeCrazy/Lock");
            Assert.Equal("notenoughmedal_please_collect30notenoughmedal_unlockcrazy", Shown("Canvas/PanelNotEnoughMedal/Text"));
            // Clicking the locked modes leaves the chosen mode at 0, and Normal stays lit.
            Assert.Equal("0", Play.Call("ShowPopUpChoose.modePlay"));
            Assert.Equal("selected", Shown("Canvas/Modes/ModeNormal/Light"));
        }

        [Fact]
        public void ModeUnlockPopupsShowOnceAtTwentyAndThirtyMedals()
        {
            // 19 medals is one short of Hard's 20, so neither the popup nor the unlock may show
            // yet.
            Play.Run("call GameUnit.AddMedal 19");
            Menu();
            Assert.Null(Shown("Canvas/PanelEnoughMedal/Text"));
            Assert.NotNull(Shown("Canvas/Modes/ModeHard/Lock"));
            // First round adds 1 to reach 20 for Hard (mode 1), second adds 10 to reach 30 for
            // Crazy (mode 2). Each time the popup shows on the first reload only, and its Play
            // button selects that mode.
            foreach (var (add, mode, name) in new[] { (1, 1, "Hard"), (10, 2, "Crazy") })
            {
                Play.Run($"call GameUnit.AddMedal {add}");
                Menu();
                Assert.Equal("enoughmedal_open_" + name.ToLower(), Shown("Canvas/PanelEnoughMedal/Text"));
                Assert.Null(Shown($"Canvas/Modes/Mode{name}/Lock"));
                Play.Run("click Canvas/PanelEnoughMedal/Play");
                Assert.Equal(mode.ToString(), Play.Call("ShowPopUpChoose.modePlay"));
                Assert.Equal("selected", Shown($"Canvas/Modes/Mode{name}/Light"));
                Menu();
                Assert.Null(Shown("Canvas/PanelEnoughMedal/Text"));
            }
        }

        // ---------------- 3. level map ----------------
        [Fact]
        public void TappingAnUnlockedLevelOpensTheHangarThereAndALockedOneDoesNothing()
        {
            // Completing level 1 opens level 2 but not 3. Tapping 3 therefore leaves MainMenu
            // active, while tapping 2 opens the hangar for it and moves the character there.
            Play.Run("call LevelsMap.CompleteLevel 1 100 0");
            Menu();
            TapLevel(3);
            Assert.Equal("MainMenu (Menu)", Play.Call("ZUIManager.CurActiveMenu"));
            TapLevel(2);
            Assert.Equal("GroupUpgrade (Menu)", Play.Call("ZUIManager.CurActiveMenu"));
            Assert.Equal("2", Play.Call("ShowPopUpChoose.openLevel"));
            Assert.Equal("2", Play.Call("ClientDataCache.OpenLevelNormal"));
            Assert.Equal(LevelsMap._instance.levels[1].position, LevelsMap._instance.character.position);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AfterAWinTheCharacterWalksOnToTheNextLevel()
        {
            // A win flag with level 1 open makes the menu move the character on to the second
            // level point. It also raises the open level to 2 and clears the flag.
            Play.Run("call LevelsMap.CompleteLevel 1 100 0", "call ClientDataCache.OpenLevelNormal 1", "call ShowPopUpChoose.isWin True");
            Menu();
            Assert.Equal(LevelsMap._instance.levels[1].position, LevelsMap._instance.character.position);
            Assert.Equal("2", Play.Call("ClientDataCache.OpenLevelNormal"));
            Assert.Equal("False", Play.Call("ShowPopUpChoose.isWin"));
        }

        [Fact]
        public void HighestMarkerLocksAndDotsFollowTheMode()
        {
            // With levels 1 to 3 completed, level 4 carries the highest marker and 5 is locked.
            // The first three path lines use normal dots and the fourth grey.
            for (int level = 1; level <= 3; level++) Play.Run($"call LevelsMap.CompleteLevel {level} 100 0");
            Menu();
            Assert.Equal("highest", Shown("Map/Levels/Level4/Marker"));
            Assert.Null(Shown("Map/Levels/Level4/Lock"));
            Assert.Equal("locked", Shown("Map/Levels/Level5/Lock"));
            Assert.Equal(new[] { "dotNormal", "dotNormal", "dotNormal", "spriteDotGrey" }, new[] { "Line_00", "Line_01", "Line_02", "Line_03" }.Select(Sprite));
            // Hard mode keeps its own progress, so its map starts again at level 1 with level 2
            // locked.
            Play.Run("call ShowPopUpChoose.ChosseModePlay 1");
            Menu();
            Assert.NotNull(GameObject.Find("Map/GridHard"));
            Assert.Equal("highest", Shown("Map/Levels/Level1/Marker"));
            Assert.Null(Shown("Map/Levels/Level4/Marker"));
            Assert.Equal("locked", Shown("Map/Levels/Level2/Lock"));
            Assert.Equal("spriteDotGrey", Sprite("Line_00"));
            // No reload follows, so the Normal marker must come back from the mode change itself.
            Play.Run("call ShowPopUpChoose.ChosseModePlay 0");
            Assert.Equal("highest", Shown("Map/Levels/Level4/Marker"));
        }

        // ---------------- 4. hangar ----------------
        [Fact]
        public void ATapOnTheMapUnderAnOpenPopupPicksNoLevel()
        {
            // The lucky wheel popup is open while the map is tapped, and the tap must not open the
            // hangar.
            Play.Run("click Canvas/MainMenu/BtnLuckyWheel", "wait 0.5");
            TapLevel(1);
            Assert.Equal("MainMenu (Menu)", Play.Call("ZUIManager.CurActiveMenu"));
        }

        [Fact]
        public void HangarBrowsesPlanesAndBuysOneWithStars()
        {
            // Level 1 is open on a fresh save, so the tap opens the hangar on the first plane.
            TapLevel(1);
            Assert.Equal("F38-Lighting", Shown("Canvas/GroupUpgrade/Hangar/Name"));
            Play.Run("click Canvas/GroupUpgrade/Hangar/Next", "wait 0.3");
            Assert.Equal("Grumman F4F Wildcat", Shown("Canvas/GroupUpgrade/Hangar/Name"));
            Assert.Equal("locked", Shown("Canvas/GroupUpgrade/Hangar/Lock"));
            Assert.Equal(("15000", "250"), (Shown("Canvas/GroupUpgrade/Hangar/BtnBuyByStar/Price"), Shown("Canvas/GroupUpgrade/Hangar/BtnBuyByGem/Price")));
            Assert.Equal("btn_try", Shown("Canvas/GroupUpgrade/Hangar/BtnPlay/Text"));
            Assert.Equal("fill 0.25", Shown("Canvas/GroupUpgrade/Hangar/DamageBar"));
            // 20000 minus the 15000 price leaves 5000 stars. The 10 medals meet this plane's gate,
            // which the next test shows is 10.
            Play.Run("call GameUnit.AddStar 20000", "call GameUnit.AddMedal 10", "click Canvas/GroupUpgrade/Hangar/BtnBuyByStar");
            Assert.Equal("5000", Shown("Canvas/Header/Star"));
            Assert.Null(Shown("Canvas/GroupUpgrade/Hangar/Lock"));
            Assert.Equal("btn_play", Shown("Canvas/GroupUpgrade/Hangar/BtnPlay/Text"));
            Assert.Equal(("1", "GrummanF4FWildcat"), (Play.Call("ClientDataCache.KeySavePlane"), Play.Call("AirCraftHandler.GetChoosingAirCraft")));
            Play.Run("click Canvas/GroupUpgrade/Hangar/BtnPlay");
            // A bought plane plays for real, not as a try.
            Assert.Equal("False", Play.Call("StepBarSelectPlane.isTryPlayGame"));
        }

        [Fact]
        public void PlanesNeedTheirMedalsAndTheMoney()
        {
            TapLevel(1);
            // A fresh save holds no stars or gems, so both buttons must report missing money.
            Play.Run("click Canvas/GroupUpgrade/Hangar/Next", "click Canvas/GroupUpgrade/Hangar/BtnBuyByStar");
            Assert.Equal("not enough stars", Shown("Canvas/UpgradeSystem/PopupNotEnoughMoney/Stars"));
            Play.Run("click Canvas/UpgradeSystem/PopupNotEnoughMoney/Close", "click Canvas/GroupUpgrade/Hangar/BtnBuyByGem");
            Assert.Equal("not enough gems", Shown("Canvas/UpgradeSystem/PopupNotEnoughMoney/Gems"));
            Play.Run("click Canvas/UpgradeSystem/PopupNotEnoughMoney/Close", "call GameUnit.AddGem 100000");
            int medals = 0;
            foreach (var (kind, gate) in new[] { (AirCraftKind.GrummanF4FWildcat, 10), (AirCraftKind.GrummanF6FHellcat, 20), (AirCraftKind.F100, 35), (AirCraftKind.Xp55, 50) })
            {
                // Medals are topped up to one below each gate. For Hellcat, medals is 10 and the
                // gate 20, so 9 are added to reach 19 and the condition popup shows. One more
                // medal then lets the gem purchase through. Gems are plentiful, so money never
                // blocks a purchase here.
                Play.Run($"call GameUnit.AddMedal {gate - 1 - medals}", $"call StepBarSelectPlane.OpenSelectPlane {(int)kind}", "click Canvas/GroupUpgrade/Hangar/BtnBuyByGem");
                Assert.Equal($"{kind}: {gate} upgrade_title_medal", Shown("Canvas/UpgradeSystem/PopupConditionUnlockPlane/Text"));
                Play.Run("click Canvas/UpgradeSystem/PopupConditionUnlockPlane/Close", "call GameUnit.AddMedal 1", "click Canvas/GroupUpgrade/Hangar/BtnBuyByGem");
                Assert.True(AirCraftHandler.Instance.GetAirCraft(kind).isUnlocked, kind.ToString());
                medals = gate;
            }
        }

        // ---------------- 5. boosters ----------------
        [Fact]
        public void ABoosterBoughtWithStarsComesThreeAndPicked()
        {
            // 1000 stars is exactly the HP booster's price. Buying leaves 0 stars, 3 boosters and
            // the booster picked, and a second click only unpicks it.
            Play.Run("call GameUnit.AddStar 1000");
            TapLevel(1);
            Play.Run("click Canvas/GroupUpgrade/Boosters/BoosterHP");
            Assert.Equal("upgrade_namePowerUp_HP", Shown("Canvas/UpgradeSystem/PopupBuyItem/Name"));
            Assert.Equal("1000", Shown("Canvas/UpgradeSystem/PopupBuyItem/Price"));
            Play.Run("click Canvas/UpgradeSystem/PopupBuyItem/Buy");
            var hp = PowerUpHandler.Instance.GetPowerUp(PowerUpKind.HP);
            Assert.Equal((0, 3, true), (GameUnit.Instance.StarNumber, hp.remainNumber, hp.isChoosing));
            Assert.Equal("upgrade_desPowerUp_HP", Shown("Canvas/GroupUpgrade/Boosters/Description"));
            Play.Run("click Canvas/GroupUpgrade/Boosters/BoosterHP");
            Assert.False(hp.isChoosing);
            Assert.Equal("3", Shown("Canvas/GroupUpgrade/Boosters/BoosterHP/Count/Number"));
        }

        [Fact]
        public void TheBuyPopupWithTooFewStarsShowsNotEnoughAndGivesNothing()
        {
            // 999 is one star short of the price.
            Play.Run("call GameUnit.AddStar 999");
            TapLevel(1);
            Play.Run("click Canvas/GroupUpgrade/Boosters/BoosterHP", "click Canvas/UpgradeSystem/PopupBuyItem/Buy");
            Assert.Equal("not enough stars", Shown("Canvas/UpgradeSystem/PopupNotEnoughMoney/Stars"));
            // The buy popup is no longer shown once the not-enough popup opens, and the wallet and
            // booster count are unchanged.
            Assert.Null(Shown("Canvas/UpgradeSystem/PopupBuyItem/Buy"));
            Assert.Equal((999, 0), (GameUnit.Instance.StarNumber, PowerUpHandler.Instance.GetPowerUp(PowerUpKind.HP).remainNumber));
        }

        // ---------------- 6. boss and endless entries ----------------
        [Fact]
        public void BossNeedsFifteenMedalsAndAWatchedAdAddsAnAttempt()
        {
            // 14 medals is one short of 15. After one more medal and zero attempts, Play stays
            // hidden until a watched ad raises the attempts to 1/3.
            Play.Run("call GameUnit.AddMedal 14", "click Canvas/MainMenu/BtnFightBoss");
            Assert.Equal("condition_unlock_intercept", Shown("Canvas/DialogNotMedal/Info"));
            Play.Run("click Canvas/DialogNotMedal/Close", "call GameUnit.AddMedal 1", "call ClientDataCache.NumberFightBoss 0");
            Menu();
            Play.Run("click Canvas/MainMenu/BtnFightBoss");
            Assert.Equal("fightboss_numberplay0/3", Shown("Canvas/PanelPlayFightBoss/Attempts"));
            Assert.Null(Shown("Canvas/PanelPlayFightBoss/Play"));
            Play.Run("click Canvas/PanelPlayFightBoss/WatchAds", "wait 0.1");
            Assert.Equal("fightboss_numberplay1/3", Shown("Canvas/PanelPlayFightBoss/Attempts"));
            Assert.Equal("1", Play.Call("ClientDataCache.NumberFightBoss"));
            Play.Run("click Canvas/PanelPlayFightBoss/Play");
            Assert.Equal("True", Play.Call("ShowPopUpChoose.isFightBoss"));
            Assert.Equal("GroupUpgrade (Menu)", Play.Call("ZUIManager.CurActiveMenu"));
        }

        [Fact]
        public void EndlessNeedsTenMedalsAndAName()
        {
            // 9 medals is one short of 10. Without a saved name the register popup opens. Escape
            // closes it, and with a name set, the endless popup opens instead.
            Play.Run("call GameUnit.AddMedal 9", "click Canvas/MainMenu/BtnEndLess");
            Assert.Equal("condition_unlock_infinity", Shown("Canvas/DialogNotMedal/Info"));
            Play.Run("click Canvas/DialogNotMedal/Close", "call GameUnit.AddMedal 1", "click Canvas/MainMenu/BtnEndLess");
            Assert.Equal("[UIRegister (Popup)]", Play.Call("ZUIManager.OpenPopups"));
            Play.Run("key Escape", "call OnlineCache.Name Ann", "click Canvas/MainMenu/BtnEndLess");
            Assert.Equal("[UIFightEndLess (Popup)]", Play.Call("ZUIManager.OpenPopups"));
            Play.Run("click Canvas/UIFightEndLess/Play");
            Assert.Equal("True", Play.Call("ShowPopUpChoose.isFightEndLess"));
            Assert.Equal("GroupUpgrade (Menu)", Play.Call("ZUIManager.CurActiveMenu"));
            Assert.Empty(Engine.Errors);
        }

        // ---------------- 7. achievements screen ----------------
        [Fact]
        public void AchievementsListFinishedRowsFirstAndAClaimPaysAndFlies()
        {
            // Disabling the tutorial keeps its overlay from blocking the clicks below.
            NoTutorial();
            Play.Run("call AchievementHandler.PlusAchievement DestroyEnemies 1000", "call AchievementHandler.PlusAchievement TotalUpgradeTimes 4",
                "click Canvas/MainMenu/BtnAchievement", "wait 0.1");
            const string rows = "Canvas/PanelAchievement/Achievements/contentT/";
            // The first row under the list is Achievement1, the finished one.
            Assert.StartsWith(rows + "Achievement1/", Play.Run("show").First(l => l.StartsWith(rows)));
            Assert.Equal("1000/1000", Shown(rows + "Achievement1/processA"));
            Assert.Equal("150", Shown(rows + "Achievement1/txtValueRewardA"));
            Assert.Equal("4/10", Shown(rows + "Achievement3/processA"));
            // 4 of 10 upgrades fills 0.40 of the bar, and the unfinished row offers no claim
            // button.
            Assert.Equal("fill 0.40", Shown(rows + "Achievement3/Progress"));
            Assert.Null(Shown(rows + "Achievement3/btnClaim"));
            // Claiming pays 150 stars and moves the target to 2000. It also spawns one pooled
            // object, which is gone again within a second.
            Play.Run("click " + rows + "Achievement1/btnClaim");
            Assert.Equal("150", Shown("Canvas/Header/Star"));
            Assert.Equal("1000/2000", Shown(rows + "Achievement1/processA"));
            Assert.Null(Shown(rows + "Achievement1/btnClaim"));
            Assert.Equal("1", Play.Call("SpawnPool.Count"));
            Play.Run("wait 1");
            Assert.Equal("0", Play.Call("SpawnPool.Count"));
        }

        // ---------------- 8. tutorial ----------------
        [Fact]
        public void TutorialRunsOnceOnTheFirstClaimableAchievement()
        {
            // On a fresh save, finishing an achievement starts the tutorial within a second.
            // Escape stops acting as back, and other buttons are covered.
            Play.Run("call AchievementHandler.PlusAchievement DestroyEnemies 1000", "wait 1");
            Assert.Equal("tap here", Shown("Canvas/Tutorial/Pointer"));
            Assert.Equal("False", Play.Call("ZUIManager.EscIsBack"));
            Assert.Contains("covered by 'Canvas/Tutorial/BlurFocus'", Play.Run("click Canvas/MainMenu/BtnEndLess")[0]);
            Assert.Null(Shown("Canvas/DialogNotMedal/Info"));
            Play.Run("click Canvas/MainMenu/BtnAchievement", "wait 0.6", "click Canvas/PanelAchievement/Achievements/contentT/Achievement1/btnClaim");
            Assert.Equal("150", Shown("Canvas/Header/Star"));
            Assert.Null(Shown("Canvas/Tutorial/Pointer"));
            Assert.Equal("False", Play.Call("ClientDataCache.FirstAchievementTut"));
            Assert.Equal("True", Play.Call("ZUIManager.EscIsBack"));
            // After a restart the tutorial does not return, since the claim saved its flag as
            // done.
            Play.Restart();
            Play.Run("call AchievementHandler.PlusAchievement DestroyEnemies 1000", "wait 1");
            Assert.Null(Shown("Canvas/Tutorial/Pointer"));
        }

        [Fact]
        public void TutorialStartsWhenTheMenuOpensWithAnAchievementToClaim()
        {
            NoTutorial();
            // The flag is turned back on after NoTutorial's reload, so the pointer only appears on
            // the next menu load.
            Play.Run("call AchievementHandler.PlusAchievement DestroyEnemies 1000", "call ConvertPlayerPrefToSaveGame.SetInt FirstAchievementTut 1");
            Assert.Null(Shown("Canvas/Tutorial/Pointer"));
            Menu();
            Assert.Equal("tap here", Shown("Canvas/Tutorial/Pointer"));
        }

        // ---------------- 9. badges ----------------
        [Fact]
        public void BadgesFollowTicketsAndClaimableItems()
        {
            NoTutorial();
            // A fresh save shows the spin and normal box badges but not the epic box or quest
            // badges.
            Assert.Equal("!", Shown("Canvas/Badges/objNotifySpin"));
            Assert.Equal("!", Shown("Canvas/Badges/objNotifyNormalBox"));
            Assert.Null(Shown("Canvas/Badges/objNotifyEpicBox"));
            Assert.Null(Shown("Canvas/Badges/objNotifyQuest"));
            // An epic box added, the normal box removed and a finished upgrade achievement swap
            // which badges show.
            Play.Run("call GameUnit.AddEpicBox 1", "call GameUnit.MinusNormalBox 1", "call AchievementHandler.PlusAchievement TotalUpgradeTimes 10");
            Assert.Equal("!", Shown("Canvas/Badges/objNotifyEpicBox"));
            Assert.Null(Shown("Canvas/Badges/objNotifyNormalBox"));
            Assert.Equal("!", Shown("Canvas/Badges/objNotifyQuest"));
            Assert.Equal("!", Shown("Canvas/Badges/objNotifyTabA1"));
            // Claiming the only finished achievement clears both the quest badge and its tab
            // badge.
            Play.Run("click Canvas/MainMenu/BtnAchievement", "click Canvas/PanelAchievement/Achievements/contentT/Achievement3/btnClaim");
            Assert.Null(Shown("Canvas/Badges/objNotifyQuest"));
            Assert.Null(Shown("Canvas/Badges/objNotifyTabA1"));
        }

        [Fact]
        public void SpinBadgeWaitsOutTheCooldownUnlessATicketIsHeld()
        {
            // The wheel timer is stamped 1790 s ago, with no badge yet. After the 11 s wait, about
            // 1801 s have passed and the badge shows. The "O" format gives a round-trip timestamp
            // string.
            Play.Run("call PlayerPrefs.SetInt FirstOpenLuckyWheel 1", "call PlayerPrefs.SetString TimerLuckyWheel " + DateTime.Now.AddSeconds(-1790).ToString("O"));
            Menu();
            Assert.Null(Shown("Canvas/Badges/objNotifySpin"));
            Play.Run("wait 11");
            Assert.Equal("!", Shown("Canvas/Badges/objNotifySpin"));
            // A held ticket brings the badge back even with a timer just reset.
            Play.Run("call GameUnit.AddSpinTicket 1", "call PlayerPrefs.SetString TimerLuckyWheel " + DateTime.Now.ToString("O"));
            Menu();
            Assert.Equal("!", Shown("Canvas/Badges/objNotifySpin"));
        }
    }
}
