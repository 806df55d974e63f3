using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Drives the game as the host does. The scenes are registered once per process; each test
    /// starts from clean saved data with every object made anew by the boot scene.
    /// </summary>
    public static class Play
    {
        static readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        static bool registered;

        /// <summary>A new player: no saved data, booted into the menu.</summary>
        public static void Fresh()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            Engine.DestroyAll();
            // The game's statics live for the process; a new game starts from their first values.
            ShowPopUpChoose.modePlay = ShowPopUpChoose.openLevel = UIManager.coutAds = 0;
            ShowPopUpChoose.isWin = ShowPopUpChoose.isFightBoss = ShowPopUpChoose.isFightEndLess = ShowPopUpChoose.checkOpenUpgrade = false;
            EasyMobile.InAppPurchasing.TestPays = null;
            IronSourceEvents.TestSkips = false;
            UiIAPHandler.AutoChangePage = false;
            if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
            PlayerPrefs.Reload();
            Restart();
        }

        /// <summary>Quits and starts again on the same saved data.</summary>
        public static void Restart()
        {
            Engine.Quit();
            LanleFen.NetManager.Destroy();
            Engine.ClearQuit();
            Engine.Errors.Clear();
            Time.timeScale = 1;
            // A new process: the menu's cover skips its first load, a new frame-rate text is the one kept.
            HideBoxMenu.flagOpen = false;
            typeof(ShowFPS).GetField("isInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            if (!registered) { registered = true; Scenes.SceneRegistry.RegisterAll(); }
            Engine.LoadSceneNow(Scenes.BootScene.Name);
            Engine.Run(0.1f);
        }

        /// <summary>Runs host commands and returns what they printed.</summary>
        public static List<string> Run(params string[] commands)
        {
            var writer = new StringWriter();
            var old = Console.Out;
            Console.SetOut(writer);
            try { foreach (var c in commands) Host.Player.Run(c); }
            finally { Console.SetOut(old); }
            return writer.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
        }

        /// <summary>The value a `call` returns, as the host prints it.</summary>
        public static string Call(string call) => Run("call " + call).Last(l => l.StartsWith("= ")).Substring(2);

        public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    /// <summary>Tests that play a level: each starts as a new player, and no play ends with an exception logged.</summary>
    public abstract class PlayingTests : IDisposable
    {
        protected PlayingTests() { Play.Fresh(); }

        public void Dispose() => Assert.DoesNotContain(Engine.Errors, e => e.Contains("Exception"));
    }
}
