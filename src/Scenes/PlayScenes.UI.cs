/*
 * Builds the play scene's UI tree and binds its buttons to UIManager and GameplayUI methods.
 * BuildUI makes the UIManager root with its canvas components, then a ScreenManager whose default
 * HUD screen BuildHud fills, then four overlays through Overlay, and finally the Effects flashes.
 * The two methods share the static UI and Hud fields. BuildUI assigns UI before it calls BuildHud,
 * and BuildHud reads UI.
 */
using ScreenMgr;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Scenes.SceneKit;

namespace Scenes
{
    /// <summary>
    /// The play scene's "UI": UIManager on the root, its ScreenManager with the HUD (GameplayUI,
    /// score) as the default screen and the overlays UIManager finds by path: CountDown,
    /// UIPanelSettings (pause), ThemMang (extra life), LoadWave (refill after the stage transition).
    /// </summary>
    public static partial class PlayScene
    {
        static void BuildUI()
        {
            // This is assigned first because every later step, BuildHud included, stores into UI
            // or reads from it. If BuildHud ran before this, UI would still be unset.
            UI = Root<UIManager>("UI");
            UI.gameObject.AddComponent<Canvas>();
            UI.gameObject.AddComponent<CanvasScaler>();
            UI.gameObject.AddComponent<GraphicRaycaster>();
            UI.bl = UI.gameObject.AddComponent<bl_SceneLoader>();
            var screens = SceneKit.Child<ScreenManager>(UI, "ScreenManager");
            UI.screenManager = screens;
            screens.defaultScreen = SceneKit.Child<BaseScreen>(screens, "HUD");
            BuildHud(screens.defaultScreen);

            UI.PauseGame = Overlay(screens, "UIPanelSettings");
            Btn(UI.PauseGame, "Resume", UI.Resume);
            Btn(UI.PauseGame, "Menu", UI.Menu);
            Btn(UI.PauseGame, "Restart", UI.Restart);
            // The CountDown overlay is stored as ResumeGame, and its Time label starts at 3.
            UI.ResumeGame = Overlay(screens, "CountDown");
            UI.textCountDownTime = Label(UI.ResumeGame, "Time", "3");

            UI.themMangScreen = Overlay(screens, "ThemMang");
            UI.KhungThemMang = SceneKit.Child<Image>(UI.themMangScreen, "Khung");
            // The extra-life frame's Time label starts at 7. Of the frame's three buttons, only
            // PayGem is kept in a field, ButtonPayGem.
            UI.textThemMang = Label(UI.KhungThemMang, "Time", "7");
            UI.ButtonPayGem = Btn(UI.KhungThemMang, "PayGem", UI.PayGemThemMang);
            // This lambda passes 1 to WatchAds, while the LoadWave overlay passes 0, so a single
            // handler serves both overlays.
            Btn(UI.KhungThemMang, "WatchAd", () => UI.WatchAds(1));
            Btn(UI.KhungThemMang, "Skip", UI.SkipThemMang);

            UI.loadWave = Overlay(screens, "LoadWave");
            UI.KhungChuyencanh = SceneKit.Child<Image>(UI.loadWave, "Khung");
            UI.textChuyenCanh = Label(UI.KhungChuyencanh, "Text", "");
            UI.textReFill = Label(UI.KhungChuyencanh, "Refill", "REFILL");
            // Both labels start hidden, while the frame's Continue, PayGem and WatchAd buttons
            // stay visible.
            UI.textChuyenCanh.gameObject.SetActive(false);
            UI.textReFill.gameObject.SetActive(false);
            Btn(UI.KhungChuyencanh, "Continue", UI.Continue);
            // This PayGem button calls PayStar, not a gem handler. Its Price label starts empty.
            UI.PayLoadWave = Btn(UI.KhungChuyencanh, "PayGem", UI.PayStar);
            UI.textStars = Label(UI.PayLoadWave, "Price", "");
            Btn(UI.KhungChuyencanh, "WatchAd", () => UI.WatchAds(0));

            var effects = SceneKit.Child<GameEffect>(UI, "Effects");
            effects.giatSet = SceneKit.Make("SkillFlash", effects.transform);
            effects.nhay = SceneKit.Make("HitFlash", effects.transform);
        }

        static void BuildHud(BaseScreen hud)
        {
            // GameplayUI and TxtScore sit on the HUD object itself, and their labels are children
            // of the HUD.
            Hud = hud.gameObject.AddComponent<GameplayUI>();
            var score = hud.gameObject.AddComponent<TxtScore>();
            score.txtScore = Label(hud, "Score", "SCORE: 0");
            score.txtHighScore = Label(hud, "HiScore", "");
            Hud.starText = Label(hud, "Stars", "0");
            Hud.gemText = Label(hud, "Gems", "0");
            Hud.BarHp = Filled(hud, "HpBar", 1);
            // The Animation goes on the HUD's bar but is stored on UIManager. This works only
            // because UI was set before BuildHud runs.
            UI.animBarHp = Hud.BarHp.gameObject.AddComponent<Animation>();
            Btn(hud, "Pause", UI.Pause);
            Hud.skillButton = Btn(hud, "Skill", Hud.UseSkill);
            // The explicit cast throws if the Skill button's transform is not a RectTransform.
            Hud.skillButtonRectTransform = (RectTransform)Hud.skillButton.transform;
            // The cooldown fill is a child of the Skill button and starts hidden.
            Hud.timeCountDownItemIcon = Filled(Hud.skillButton, "CoolDown", 1);
            Hud.timeCountDownItemIcon.gameObject.SetActive(false);
            Hud.Bosster = Btn(hud, "Booster", Hud.UseBosster);
            Hud.itemIcon = SceneKit.Child<Image>(hud, "ItemIcon");
            Hud.itemTime = Label(Hud.itemIcon, "Time", "");
            Hud.listIcon = SceneKit.Many<Sprite>("icon", 5, hud.transform);

            var banner = SceneKit.Child<RectTransform>(hud, "StartLevel");
            Hud.StartLevel = banner.gameObject;
            Hud.textLevel = Label(banner, "Level", "");
            Hud.RateStar = new Image[3];
            Hud.textMiss = new Text[3];
            // Builds Goal0 to Goal2, each an Image with its own Reward label, so RateStar[i] and
            // textMiss[i] stay paired by index.
            for (int i = 0; i < 3; i++)
            {
                Hud.RateStar[i] = SceneKit.Child<Image>(banner, "Goal" + i);
                Hud.textMiss[i] = Label(Hud.RateStar[i], "Reward", "");
            }
            // Index 0 is the Normal banner and index 1 the Demo one. The two intro labels hang
            // under the Demo banner, and introdemo starts as two null strings.
            Hud.ShowStartLevel = new[] { SceneKit.Make("Normal", banner), SceneKit.Make("Demo", banner) };
            Hud.introdemo = new string[2];
            Hud.introdemo1 = Label(Hud.ShowStartLevel[1].transform, "Intro1", "");
            Hud.introdemo2 = Label(Hud.ShowStartLevel[1].transform, "Intro2", "");
            UI.BarBoss = SceneKit.Child<Image>(hud, "BossBar");
            UI.HpBarBoss = Filled(UI.BarBoss, "Hp", 1);
            // The boss bar starts hidden, together with its Hp fill.
            UI.BarBoss.gameObject.SetActive(false);

            // The testers' speed tuner: it wires its two buttons itself and finds the plane.
            var speed = SceneKit.Child<TestSpeedPlayer>(hud, "TestSpeedPlayer");
            speed.text = Label(speed, "Text");
            speed.btnIncrease = Btn(speed, "Increase", null);
            speed.btnDecrease = Btn(speed, "Decrease", null);
        }

        /// <summary>An overlay screen, closed, with a full-screen backdrop that catches taps.</summary>
        static BaseScreen Overlay(ScreenManager screens, string name)
        {
            var screen = SceneKit.Make<Dotween>(name, screens.transform);
            Cover(screen.gameObject);
            return screen;
        }
    }
}
