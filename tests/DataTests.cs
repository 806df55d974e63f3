/*
 * Drives the game through the host's command strings and checks what the player's saved data holds
 * afterwards. Play.Run runs `scene` and `call` lines, and Play.Call runs one call and returns its
 * result as text, so every expected value is a string such as "True" or "500". xUnit builds a new
 * instance for each [Fact], so the constructor runs Play.Fresh before every test. Most tests read
 * values, call Play.Restart, and read them again to check that the state survives the restart.
 * Some tests also subscribe to static events on the game classes to count or collect what those
 * events raise.
 */
using System.Collections.Generic;
using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start and the player's saved data (wallet, settings, upgrades, planes, ...).</summary>
    public class DataTests
    {
        public DataTests() { Play.Fresh(); }

        [Fact]
        public void StartReachesTheMenu()
        {
            // The first output of the `scene` command is the active scene's name, so "Menu" means
            // the start has reached the menu; Engine.Errors must also stay empty.
            Assert.Equal("Menu", Play.Run("scene")[0]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WalletAddsSpendsAndPersists()
        {
            Assert.Equal("1", Play.Call("GameUnit.NormalBoxTicketNumber"));
            int fails = 0;
            GameUnit.StarUpdateFail += () => fails++;
            // The wallet starts with no stars here: 700 added and 200 taken leave the 500 read
            // back after the restart. The MinusStar of 600 is more than that 500, so it returns
            // False and raises StarUpdateFail exactly once.
            Play.Run("call GameUnit.AddStar 700", "call GameUnit.AddGem 30", "call GameUnit.AddSpinTicket 2");
            Assert.Equal("True", Play.Call("GameUnit.MinusStar 200"));
            Assert.Equal("False", Play.Call("GameUnit.MinusStar 600"));
            Assert.Equal(1, fails);
            Play.Restart();
            Assert.Equal("500", Play.Call("GameUnit.StarNumber"));
            Assert.Equal("30", Play.Call("GameUnit.GemNumber"));
            Assert.Equal("2", Play.Call("GameUnit.SpinTicketNumber"));
        }

        [Fact]
        public void SettingsChangeRaiseTheirEventsAndPersist()
        {
            var seen = new List<object>();
            SettingHandler.MusicChanged += v => seen.Add(v);
            SettingHandler.ControlTypeChanged += v => seen.Add(v);
            // The music and sound calls take no argument and switch the setting. Sensitivity,
            // skill position and the sound switch raise nothing into `seen`, because only
            // MusicChanged and ControlTypeChanged are subscribed.
            Play.Run("call SettingHandler.ChangeMusicSetting", "call SettingHandler.ChangeSoundSetting",
                "call SettingHandler.ChangeControlType Touch", "call SettingHandler.ChangeSensivity 3",
                "call SettingHandler.ChangeSkillPosition Right");
            // The collected values arrive in call order: the music switch reports false, then the
            // control type reports Touch.
            Assert.Equal(new object[] { false, ControlType.Touch }, seen);
            Assert.Equal(0, Object.FindObjectOfType<MusicBase>().GetComponent<AudioSource>().volume);
            Assert.Equal(0, Object.FindObjectOfType<SoundBase>().GetComponent<AudioSource>().volume);
            Play.Restart();
            Assert.Equal("False", Play.Call("SettingHandler.GetMusicState"));
            Assert.Equal("Touch", Play.Call("SettingHandler.GetControlType"));
            Assert.Equal("3", Play.Call("SettingHandler.GetSensivity"));
            Assert.Equal("Right", Play.Call("SettingHandler.GetSkillPosition"));
            // After the restart the sound source is still at volume 0, so the saved sound setting
            // is applied again when the game starts.
            Assert.Equal(0, Object.FindObjectOfType<SoundBase>().GetComponent<AudioSource>().volume);
        }

        [Fact]
        public void UpgradesRiseSixStepsARankWithSheetPrices()
        {
            // At level 0 the first BulletDamage step is priced at 500 stars.
            Assert.Equal("500", Play.Call("UpgradePlayer.GetStarToUpgrade BulletDamage"));
            for (int i = 0; i < 7; i++) Play.Run("call UpgradePlayer.Upgrade BulletDamage");
            Assert.Equal("7", Play.Call("UpgradePlayer.GetLevelOfUpgrade BulletDamage"));
            // Seven upgrades give level 7 and rank 1. The prices checked next come from row 7 of
            // UpgradeBulletDamageSheet, the row for the current level.
            Assert.Equal(1, new UpgradePlayer(UpgradeKind.BulletDamage).GetUpgrade().rank);
            Assert.Equal(UpgradeBulletDamageSheet.Get(7).star.ToString(), Play.Call("UpgradePlayer.GetStarToUpgrade BulletDamage"));
            Assert.Equal(UpgradeBulletDamageSheet.Get(7).Gem.ToString(), Play.Call("UpgradePlayer.GetGemToUpgrade BulletDamage"));
            // Each Upgrade call also adds one to the TotalUpgradeTimes achievement, so seven calls
            // give 7.
            Assert.Equal(7, AchievementHandler.Instance.achievements[(int)AchievementType.TotalUpgradeTimes].numberCurrentOfAchievement);
            Play.Run("call UpgradePlayer.UpgradeFull Skill");
            Play.Restart();
            Assert.Equal("30", Play.Call("UpgradePlayer.GetLevelOfUpgrade Skill"));
            // UpgradeFull takes Skill to level 30. At that level there is no next step, and the
            // star price reads -1.
            Assert.Equal("-1", Play.Call("UpgradePlayer.GetStarToUpgrade Skill"));
            Assert.Equal("7", Play.Call("UpgradePlayer.GetLevelOfUpgrade BulletDamage"));
        }

        [Fact]
        public void AircraftUnlockChooseAndLockedChoice()
        {
            // Choosing F100 while it is still locked sets isChoosingLockingAirCraft. Unlocking
            // GrummanF4FWildcat then makes that plane the chosen one and clears the flag.
            Play.Run("call AirCraftHandler.ChooseAirCraft F100");
            Assert.Equal("True", Play.Call("GameStatistic.isChoosingLockingAirCraft"));
            Play.Run("call AirCraftHandler.UnlockAirCraft GrummanF4FWildcat");
            Assert.Equal("GrummanF4FWildcat", Play.Call("AirCraftHandler.GetChoosingAirCraft"));
            Assert.Equal("False", Play.Call("GameStatistic.isChoosingLockingAirCraft"));
            Play.Restart();
            Assert.Equal("GrummanF4FWildcat", Play.Call("AirCraftHandler.GetChoosingAirCraft"));
            Assert.True(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked);
        }

        [Fact]
        public void AllAircraftOnlyWhenEveryPlaneIsUnlocked()
        {
            foreach (var kind in new[] { AirCraftKind.GrummanF4FWildcat, AirCraftKind.GrummanF6FHellcat, AirCraftKind.F100 })
                Play.Run("call AirCraftHandler.UnlockAirCraft " + kind);
            Play.Restart();
            Play.Run("call AirCraftHandler.GetAllAirCraft");
            // After the restart, the three unlocked kinds are not enough for IsUnlockAllAircaft.
            // Unlocking Xp55 as well turns it True.
            Assert.Equal("False", Play.Call("AirCraftHandler.IsUnlockAllAircaft"));
            Play.Run("call AirCraftHandler.UnlockAirCraft Xp55");
            Assert.Equal("True", Play.Call("AirCraftHandler.IsUnlockAllAircaft"));
        }

        [Fact]
        public void PowerUpsAreChargedInPlayScenesAndUnpickedInTheMenu()
        {
            Play.Run("call PowerUpHandler.AddPowerUpNumber HP 3", "call PowerUpHandler.ChoosePowerUp HP");
            // Entering Level1 with HP chosen uses one charge, so the 3 added become 2. Loading
            // Menu afterwards unpicks HP, and the count of 2 is still there after the restart.
            Engine.LoadSceneNow("Level1");
            Assert.Equal(2, PowerUpHandler.Instance.GetPowerUp(PowerUpKind.HP).remainNumber);
            Engine.LoadSceneNow("Menu");
            Assert.False(PowerUpHandler.Instance.GetPowerUp(PowerUpKind.HP).isChoosing);
            Play.Restart();
            Assert.Equal(2, PowerUpHandler.Instance.GetPowerUp(PowerUpKind.HP).remainNumber);
        }

        [Fact]
        public void AchievementClaimPaysAndMovesToTheNextTarget()
        {
            int completed = 0;
            AchievementHandler.AchievementComplete += () => completed++;
            // At 999 DestroyEnemies nothing can be claimed yet. The next 1 reaches 1000, which
            // raises AchievementComplete once.
            Play.Run("call AchievementHandler.PlusAchievement DestroyEnemies 999");
            Assert.Equal("False", Play.Call("AchievementHandler.CheckCanClaim"));
            Play.Run("call AchievementHandler.PlusAchievement DestroyEnemies 1");
            Assert.Equal(1, completed);
            Play.Run("call AchievementHandler.ClaimAchivement DestroyEnemies", "call AchievementHandler.PlusAchievement TotalUpgradeTimes 10",
                "call AchievementHandler.ClaimAchivement TotalUpgradeTimes");
            // The DestroyEnemies claim and the TotalUpgradeTimes claim together pay 150 stars and
            // 15 gems into an empty wallet.
            Assert.Equal("150", Play.Call("GameUnit.StarNumber"));
            Assert.Equal("15", Play.Call("GameUnit.GemNumber"));
            Play.Restart();
            // A claim moves the achievement to its next target: 2000 enemies for DestroyEnemies
            // and a reward of 35 for TotalUpgradeTimes, both read after the restart.
            Assert.Equal("2000", Play.Call("AchievementHandler.GetNumberOfMission DestroyEnemies"));
            Assert.Equal("35", Play.Call("AchievementHandler.GetNumberOfReward TotalUpgradeTimes"));
        }

        [Fact]
        public void DailyQuestOpensProgressesClaimsOnceAndResets()
        {
            // A DestroyBosses quest with 6 counted cannot be claimed yet. One more, plus 15 on an
            // opened Skills quest, makes CheckCanClaim True.
            Play.Run("call DailyQuestHandler.OpenQuest DestroyBosses", "call DailyQuestHandler.PlusQuest 6 DestroyBosses");
            Assert.Equal("False", Play.Call("DailyQuestHandler.CheckCanClaim"));
            Play.Run("call DailyQuestHandler.PlusQuest 1 DestroyBosses", "call DailyQuestHandler.OpenQuest Skills", "call DailyQuestHandler.PlusQuest 15 Skills");
            Assert.Equal("True", Play.Call("DailyQuestHandler.CheckCanClaim"));
            // DestroyBosses is claimed twice and Skills once. Together these must leave exactly 10
            // gems and 500 stars.
            Play.Run("call DailyQuestHandler.ClaimQuest DestroyBosses", "call DailyQuestHandler.ClaimQuest DestroyBosses", "call DailyQuestHandler.ClaimQuest Skills");
            Assert.Equal("10", Play.Call("GameUnit.GemNumber"));
            Assert.Equal("500", Play.Call("GameUnit.StarNumber"));
            // ResetQuests closes every open quest, which makes CheckNoQuest True.
            Play.Run("call DailyQuestHandler.ResetQuests");
            Assert.Equal("True", Play.Call("DailyQuestHandler.CheckNoQuest"));
        }

        [Fact]
        public void EndlessMissionCarriesTheSurplusAcrossRestarts()
        {
            Play.Run("call EndlessQuestHandler.AddEnemyKilledByPlayer 60");
            Play.Restart();
            // The 60 kills kept across the restart plus these 70 make 130. The claim pays 500
            // stars.
            Play.Run("call EndlessQuestHandler.AddEnemyKilledByPlayer 70", "call EndlessQuestHandler.ClaimReward");
            Assert.Equal("500", Play.Call("GameUnit.StarNumber"));
            Play.Restart();
            Assert.Equal("2", Play.Call("EndlessQuestHandler.CurrentMission"));
            // Mission 2 starts with 30 kills carried over: 130 − 30 shows that the first mission
            // used 100. The next ClaimReward with only those 30 leaves the mission at 2.
            Assert.Equal("30", Play.Call("EndlessQuestHandler.CurrentEnemy"));
            Play.Run("call EndlessQuestHandler.ClaimReward");
            Assert.Equal("2", Play.Call("EndlessQuestHandler.CurrentMission"));
        }

        [Fact]
        public void SocialClaimPaysItsPriceOnceAndIsRemembered()
        {
            var paid = new List<int>();
            SocialInteractiveHandler.ClaimRewardSocial += paid.Add;
            // CheckClaimedReward is True after CanClaimReward. ClaimReward raises
            // ClaimRewardSocial once with a price of 500.
            Play.Run("call SocialInteractiveHandler.CanClaimReward ShareFacebook");
            Assert.Equal("True", Play.Call("SocialInteractiveHandler.CheckClaimedReward ShareFacebook"));
            Play.Run("call SocialInteractiveHandler.ClaimReward ShareFacebook");
            Assert.Equal(new[] { 500 }, paid);
            Play.Restart();
            // After the claim and the restart, CheckClaimedReward reads False while the saved
            // isClaimed flag of ShareFacebook is true.
            Assert.Equal("False", Play.Call("SocialInteractiveHandler.CheckClaimedReward ShareFacebook"));
            Assert.True(SocialInteractiveHandler.Instance.social[(int)SocialKind.ShareFacebook].isClaimed);
        }

        [Fact]
        public void CompletedLevelsGiveOneMedalPerGoalAndOpenTheNextLevel()
        {
            // Completing level 1 under 0 and level 2 under 1 opens the next level under each, 2
            // and 3. Index 2 stays at 1 because nothing was completed there.
            Play.Run("call LevelsMap.CompleteLevel 1 110 0", "call LevelsMap.CompleteLevel 2 111 1");
            Assert.Equal("2", Play.Call("LevelsMap.GetLevelHighest 0"));
            Assert.Equal("3", Play.Call("LevelsMap.GetLevelHighest 1"));
            Assert.Equal("1", Play.Call("LevelsMap.GetLevelHighest 2"));
            Play.Restart();
            // After the restart the two completions have left 5 medals and a NumberStarNormal of
            // 2.
            Assert.Equal("5", Play.Call("GameUnit.MedalNumber"));
            Assert.Equal("2", Play.Call("ClientDataCache.NumberStarNormal"));
        }
    }
}
