using ScreenMgr;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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
            Button(UI.PauseGame, "Resume", UI.Resume);
            Button(UI.PauseGame, "Menu", UI.Menu);
            Button(UI.PauseGame, "Restart", UI.Restart);
            UI.ResumeGame = Overlay(screens, "CountDown");
            UI.textCountDownTime = Label(UI.ResumeGame, "Time", "3");

            UI.themMangScreen = Overlay(screens, "ThemMang");
            UI.KhungThemMang = SceneKit.Child<Image>(UI.themMangScreen, "Khung");
            UI.textThemMang = Label(UI.KhungThemMang, "Time", "7");
            UI.ButtonPayGem = Button(UI.KhungThemMang, "PayGem", UI.PayGemThemMang);
            Button(UI.KhungThemMang, "WatchAd", () => UI.WatchAds(1));
            Button(UI.KhungThemMang, "Skip", UI.SkipThemMang);

            UI.loadWave = Overlay(screens, "LoadWave");
            UI.KhungChuyencanh = SceneKit.Child<Image>(UI.loadWave, "Khung");
            UI.textChuyenCanh = Label(UI.KhungChuyencanh, "Text", "");
            UI.textReFill = Label(UI.KhungChuyencanh, "Refill", "REFILL");
            UI.textChuyenCanh.gameObject.SetActive(false);
            UI.textReFill.gameObject.SetActive(false);
            Button(UI.KhungChuyencanh, "Continue", UI.Continue);
            UI.PayLoadWave = Button(UI.KhungChuyencanh, "PayGem", UI.PayStar);
            UI.textStars = Label(UI.PayLoadWave, "Price", "");
            Button(UI.KhungChuyencanh, "WatchAd", () => UI.WatchAds(0));

            var effects = SceneKit.Child<GameEffect>(UI, "Effects");
            effects.giatSet = SceneKit.Make("SkillFlash", effects.transform);
            effects.nhay = SceneKit.Make("HitFlash", effects.transform);
        }

        static void BuildHud(BaseScreen hud)
        {
            Hud = hud.gameObject.AddComponent<GameplayUI>();
            var score = hud.gameObject.AddComponent<TxtScore>();
            score.txtScore = Label(hud, "Score", "SCORE: 0");
            score.txtHighScore = Label(hud, "HiScore", "");
            Hud.starText = Label(hud, "Stars", "0");
            Hud.gemText = Label(hud, "Gems", "0");
            Hud.BarHp = Bar(hud, "HpBar", 1);
            UI.animBarHp = Hud.BarHp.gameObject.AddComponent<Animation>();
            Button(hud, "Pause", UI.Pause);
            Hud.skillButton = Button(hud, "Skill", Hud.UseSkill);
            Hud.skillButtonRectTransform = (RectTransform)Hud.skillButton.transform;
            Hud.timeCountDownItemIcon = Bar(Hud.skillButton, "CoolDown", 1);
            Hud.timeCountDownItemIcon.gameObject.SetActive(false);
            Hud.Bosster = Button(hud, "Booster", Hud.UseBosster);
            Hud.itemIcon = SceneKit.Child<Image>(hud, "ItemIcon");
            Hud.itemTime = Label(Hud.itemIcon, "Time", "");
            Hud.listIcon = SceneKit.Many<Sprite>("icon", 5, hud.transform);

            var banner = SceneKit.Child<RectTransform>(hud, "StartLevel");
            Hud.StartLevel = banner.gameObject;
            Hud.textLevel = Label(banner, "Level", "");
            Hud.RateStar = new Image[3];
            Hud.textMiss = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                Hud.RateStar[i] = SceneKit.Child<Image>(banner, "Goal" + i);
                Hud.textMiss[i] = Label(Hud.RateStar[i], "Reward", "");
            }
            Hud.ShowStartLevel = new[] { SceneKit.Make("Normal", banner), SceneKit.Make("Demo", banner) };
            Hud.introdemo = new string[2];
            Hud.introdemo1 = Label(Hud.ShowStartLevel[1].transform, "Intro1", "");
            Hud.introdemo2 = Label(Hud.ShowStartLevel[1].transform, "Intro2", "");
            UI.BarBoss = SceneKit.Child<Image>(hud, "BossBar");
            UI.HpBarBoss = Bar(UI.BarBoss, "Hp", 1);
            UI.BarBoss.gameObject.SetActive(false);
        }

        /// <summary>An overlay screen, closed, with a full-screen backdrop that catches taps.</summary>
        static BaseScreen Overlay(ScreenManager screens, string name)
        {
            var screen = SceneKit.Make<Dotween>(name, screens.transform);
            var back = screen.gameObject.AddComponent<Image>();
            back.rectTransform.anchorMin = Vector2.zero;
            back.rectTransform.anchorMax = Vector2.one;
            return screen;
        }

        static Text Label(Component parent, string name, string text)
        {
            var label = SceneKit.Child<Text>(parent, name);
            label.text = text;
            return label;
        }

        static Image Bar(Component parent, string name, float fill)
        {
            var bar = SceneKit.Child<Image>(parent, name);
            bar.type = Image.Type.Filled;
            bar.fillAmount = fill;
            return bar;
        }

        static Button Button(Component parent, string name, UnityAction onClick)
        {
            var button = SceneKit.Child<Image>(parent, name).gameObject.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}
