/*
 * Runs the game through Play scripts of waits, clicks and calls, then checks what it shows or
 * stores. The tests cover the first session's recorded time and frame rate, the menu's cover and
 * level unlock after a won level, and the testers' buttons.
 */
using System.Linq;
using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The boot's first-session timers and frame rate, the menu's cover and unlock animation, the testers' tools.</summary>
    public class ToolTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from Play.Fresh().
        /// </summary>
        public ToolTests() { Play.Fresh(); }

        /// <summary>
        /// Finds the first shown line that begins with the path and ": ", then drops that prefix
        /// and any surrounding quotes. Returns null when no such line is shown.
        /// </summary>
        static string Shown(string path) => Host.Player.ShowLines().FirstOrDefault(l => l.StartsWith(path + ": "))?.Substring(path.Length + 2).Trim('"');

        [Fact]
        public void AFirstStartRecordsItsTimeALaterOneDoesNotAndTheFrameRateShows()
        {
            Play.Run("wait 2");
            Assert.Equal("60", Shown("ShowFPS/Text"));
            Assert.InRange(ClientDataCache.FirstSessionTime, 1.5f, 2.1f);
            Engine.Quit();
            // After quitting, the stored time is at least 2 s, which is above the 2.1 s ceiling
            // that held before.
            Assert.InRange(ClientDataCache.FirstSessionTime, 2f, 2.5f);
            Play.Restart();
            Play.Run("wait 2");
            Engine.Quit();
            // A second session, after restart, leaves 9999 rather than its own time.
            Assert.Equal(9999f, ClientDataCache.FirstSessionTime);
        }

        [Fact]
        public void BackFromAWonLevelTheCoverShowsForASecondAndTheNewTopLevelPlaysItsUnlock()
        {
            Play.Run("call LevelsMap.ClickLevel 1", "click Canvas/GroupUpgrade/Hangar/BtnPlay", "wait 12",
                "click UI/ScreenManager/LoadWave/Khung/Continue", "wait 20", "click Canvas/EndGameUI/Next", "wait 0.2");
            Assert.Equal("Menu", Play.Scene);
            // Right after returning, the hide box covers the shop button. One second later the
            // same click goes through.
            Assert.Contains("'Canvas/MainMenu/BtnShop' is covered by 'Canvas/HideBoxMenu/GroupHide'", Play.Run("click Canvas/MainMenu/BtnShop"));
            Play.Run("wait 1");
            Assert.DoesNotContain(Play.Run("click Canvas/MainMenu/BtnShop"), l => l.Contains("covered"));
            Animator Glow(int level) => LevelsMap._instance.levels[level - 1].Find("MarkerGlow").GetComponent<Animator>();
            // Glow indexes levels from zero, so level n is levels[n - 1]. Level 1 has no state
            // while level 2 plays TopLVunlock.
            Assert.Equal(("", "TopLVunlock"), (Glow(1).CurrentState, Glow(2).CurrentState));
        }

        [Fact]
        public void EachTestersToolDoesWhatItsButtonSays()
        {
            Play.Run("call GameUnit.AddGem 25");
            var log = Play.Run("click Canvas/ForceCrash/GetData", "click gui:FC-v2");
            // GetData reports the 25 gems added above, and nothing else is logged.
            Assert.Equal(new[] { "GetData: 25", "Crash", "[Crashlytics] non-fatal test report" }, log);

            const string anim = "Canvas/AnimText/";
            Play.Run("click " + anim + "ButtonAnimText", "wait 1.5");
            // At 1.5 s only the first text is filled. The sixth shows +25000 by 6.5 s.
            Assert.Equal(("+5000", ""), (Shown(anim + "Text1"), Shown(anim + "Text6")));
            Play.Run("wait 5");
            Assert.Equal("+25000", Shown(anim + "Text6"));

            Play.Run("click Canvas/OpenAllDataToTest/OpenModeNormal", "call LevelsMap.ClickLevel 1", "click Canvas/GroupUpgrade/Hangar/BtnPlay", "wait 1");
            const string speed = "UI/ScreenManager/HUD/TestSpeedPlayer/";
            Play.Run("click " + speed + "Increase", "click " + speed + "Increase");
            Assert.Equal("220", Shown(speed + "Text"));
            Play.Run(Enumerable.Repeat("click " + speed + "Decrease", 23).ToArray());
            // Twenty-three decreases bring both the shown speed and the controller's speed to
            // zero.
            Assert.Equal(("0", 0f), (Shown(speed + "Text"), Object.FindObjectOfType<PlayerController>().speed));

            Play.Restart();
            // After restart the opened data still stands.
            Assert.Equal(("highest", "33"), (Shown("Map/Levels/Level12/Marker"), Shown("Canvas/Header/Medal")));
            Play.Run("click Canvas/OpenAllDataToTest/CompleteAllAchiement");
            // Every counter reaches at least 100000, and claiming becomes possible.
            Assert.All(AchievementHandler.Instance.achievements, a => Assert.True(a.numberCurrentOfAchievement >= 100000));
            Assert.Equal("True", Play.Call("AchievementHandler.CheckCanClaim"));
        }
    }
}
