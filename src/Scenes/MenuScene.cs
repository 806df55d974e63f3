using System.Collections.Generic;
using Elite.Data;
using NewUI;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Scenes
{
    /// <summary>
    /// The menu: the main camera over the level map, the event system, ZUI and the "Canvas" with
    /// the menu's UI (currencies, modes, the main buttons, the hangar, the popups). Each part of the
    /// menu adds its panels in its own file (BuildShop, BuildOnline) before the canvas is activated.
    /// </summary>
    public static partial class MenuScene
    {
        /// <summary>The menu's canvas, built inactive and activated last.</summary>
        static Transform canvas;
        /// <summary>The menu controller; the parts set its shop tabs.</summary>
        static ShowPopUpChoose menu;
        static ZUIManager zui;

        public static void Build()
        {
            var camera = SceneKit.Make<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            SceneKit.Add<MapCamera>(camera.gameObject);
            SceneKit.On(camera);
            SceneKit.On(SceneKit.Make<EventSystem>("EventSystem"));

            var root = SceneKit.Make<Canvas>("Canvas");
            zui = SceneKit.Add<ZUIManager>(root.gameObject);
            SceneKit.Add<CanvasScaler>(root.gameObject);
            SceneKit.Add<GraphicRaycaster>(root.gameObject);
            canvas = root.transform;
            var map = BuildMap();
            BuildMenu(map);
            BuildShop();
            BuildOnline();
            SceneKit.On(map);
            SceneKit.On(root);
        }

        static partial void BuildShop();
        static partial void BuildOnline();

        // ---------------- helpers ----------------
        internal static Text Label(Transform parent, string name, string text = "")
        {
            var t = SceneKit.Child<Text>(parent, name);
            t.text = text;
            return t;
        }

        internal static Button Btn(Transform parent, string name, UnityAction onClick)
        {
            var b = SceneKit.Child<Button>(parent, name);
            b.targetGraphic = SceneKit.Add<Image>(b.gameObject);
            if (onClick != null)
            {
                b.onClick.AddListener(onClick);
            }
            return b;
        }

        static GameObject Obj(Transform parent, string name, bool active = true)
        {
            var go = SceneKit.Make(name, parent);
            go.SetActive(active);
            return go;
        }

        /// <summary>A ZUI popup of the canvas (closed), made once; the parts add their content to it.</summary>
        static Transform PopupNamed(string name)
        {
            var found = canvas.Find(name);
            if (found != null)
            {
                return found;
            }
            var popup = SceneKit.Make<Popup>(name, canvas);
            var back = SceneKit.Add<Image>(popup.gameObject);
            back.rectTransform.anchorMin = Vector2.zero;
            back.rectTransform.anchorMax = Vector2.one;
            return popup.transform;
        }

        static Image Filled(Transform parent, string name)
        {
            var i = SceneKit.Child<Image>(parent, name);
            i.type = Image.Type.Filled;
            i.fillAmount = 0;
            return i;
        }

        // ---------------- the level map ----------------
        /// <summary>20 level points in a zigzag up the map, each with its lock (child 1) and markers (3, 4).</summary>
        static GameObject BuildMap()
        {
            var map = SceneKit.Make("Map");
            var levelsMap = SceneKit.Add<LevelsMap>(map);
            var levelsRoot = SceneKit.Make("Levels", map.transform);
            levelsRoot.SetActive(true);
            var levels = new Transform[LevelsMap.NUMBER_OF_LEVELS];
            for (int i = 0; i < levels.Length; i++)
            {
                var level = Btn(levelsRoot.transform, "Level" + (i + 1), null);
                int number = i + 1;
                level.onClick.AddListener(() => levelsMap.ClickLevel(number));
                level.transform.position = new Vector3(i % 2 == 0 ? -1.2f : 1.2f, -3 + i * 1.6f, 0);
                Label(level.transform, "Number", number.ToString());
                Obj(level.transform, "Lock");
                Obj(level.transform, "Medals");
                Obj(level.transform, "Marker", false);
                Obj(level.transform, "MarkerTop", false);
                levels[i] = level.transform;
            }
            levelsMap.levels = levels;
            var character = SceneKit.Make<ChangeAnimationCharacter>("Character", map.transform);
            character.anim = SceneKit.Many<GameObject>("plane", AirCraftHandler.NUMBER_OF_AIRCRAFT, character.transform);
            foreach (var plane in character.anim)
            {
                plane.SetActive(false);
            }
            levelsMap.character = SceneKit.On(character).transform;

            var lines = SceneKit.Make<LinesController>("Lines", map.transform);
            var lineList = new Transform[LevelsMap.NUMBER_OF_LEVELS - 1];
            for (int i = 0; i < lineList.Length; i++)
            {
                lineList[i] = Obj(lines.transform, "Line_" + (i + 1)).transform;
                for (int d = 0; d < 3; d++)
                {
                    SceneKit.Child<SpriteRenderer>(lineList[i], "Dot" + d);
                }
            }
            Set(lines, "lines", lineList);
            Set(lines, "spriteDot", new[] { Sprite.Blank("dotNormal"), Sprite.Blank("dotHard"), Sprite.Blank("dotCrazy") });
            SceneKit.Fill(lines);
            SceneKit.On(lines);

            var unlock = SceneKit.Add<SetLastLevelUnlock>(levelsRoot);
            unlock.linesController = lines;
            var background = SceneKit.Make<UpdateHinhAnhModePlay>("Background", map.transform);
            background.sprites = new[] { Sprite.Blank("mapNormal"), Sprite.Blank("mapHard"), Sprite.Blank("mapCrazy") };
            SceneKit.On(background);
            return map;
        }

        /// <summary>Sets a serialized private field, as the inspector does.</summary>
        internal static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                .SetValue(target, value);
        }

        // ---------------- the menu ----------------
        static void BuildMenu(GameObject map)
        {
            menu = SceneKit.Make<ShowPopUpChoose>("MenuManager", canvas);
            menu.setLastLevelUnlock = map.GetComponentInChildren<SetLastLevelUnlock>(true);
            menu.arrayStringPopUp = new[] { "ShopGame", "PanelAchievement", "PanelQuit" };
            menu.TypesPackShop = new GameObject[0];
            menu.LightTypesPackShop = new GameObject[0];

            var header = Obj(canvas, "Header").transform;
            menu.textStar = Label(header, "Star");
            menu.textGem = Label(header, "Gem");
            menu.textMedal = Label(header, "Medal");
            Btn(header, "AddStar", menu.ButtonAddStar);
            Btn(header, "AddGem", menu.ButtonAddGem);

            var modes = Obj(canvas, "Modes").transform;
            string[] modeNames = { "Normal", "Hard", "Crazy" };
            menu.LightModePlay = new GameObject[3];
            menu.LuoiMode = new GameObject[3];
            menu.VienMode = new GameObject[3];
            menu.BG = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                int mode = i;
                var b = Btn(modes, "Mode" + modeNames[i], () => menu.ChosseModePlay(mode));
                menu.LightModePlay[i] = Obj(b.transform, "Light", false);
                menu.LuoiMode[i] = Obj(map.transform, "Grid" + modeNames[i], false);
                menu.VienMode[i] = Obj(map.transform, "Border" + modeNames[i], false);
                menu.BG[i] = Obj(map.transform, "Sky" + modeNames[i], false);
            }
            menu.LockMode = new[] { Btn(modes, "LockHard", () => menu.ButtonLockMode(0)), Btn(modes, "LockCrazy", () => menu.ButtonLockMode(1)) };

            var main = SceneKit.Make<Menu>("MainMenu", canvas);
            zui.CurActiveMenu = main;
            Btn(main.transform, "BtnFightBoss", menu.FightBoss);
            Btn(main.transform, "BtnEndLess", menu.PlayEndLess);
            Btn(main.transform, "BtnRanking", menu.Ranking);
            Btn(main.transform, "BtnOnlineReward", menu.OnlineReward);
            Btn(main.transform, "BtnShop", () => menu.ShowPopUp(0));
            Btn(main.transform, "BtnAchievement", () => menu.ShowPopUp(1));
            main.gameObject.SetActive(true);

            menu.DialogNotMedal = Obj(canvas, "DialogNotMedal", false);
            menu.txtInfoDialog = Label(menu.DialogNotMedal.transform, "Info");
            Btn(menu.DialogNotMedal.transform, "Close", () => menu.DialogNotMedal.SetActive(false));

            var enough = PopupNamed("PanelEnoughMedal");
            menu.textEnoughMedal = Label(enough, "Text");
            Btn(enough, "Play", menu.Play);
            var notEnough = PopupNamed("PanelNotEnoughMedal");
            menu.medalNeedUnlockMode = Label(notEnough, "Text");
            Btn(notEnough, "Close", zui.ClosePopup);
            var boss = PopupNamed("PanelPlayFightBoss");
            menu.textNumberPlayBoss = Label(boss, "Attempts");
            menu.buttonPlayFightBoss = Btn(boss, "Play", menu.PlayFightBoss);
            menu.buttonWatchAds = Btn(boss, "WatchAds", menu.WatchAds);
            Btn(PopupNamed("PanelNotInternet"), "Close", zui.ClosePopup);
            var quit = PopupNamed("PanelQuit");
            Btn(quit, "Yes", menu.Yes);
            Btn(quit, "No", menu.No);
            foreach (var name in new[] { "ShopGame", "UIFightEndLess", "UIRegister", "UILocalRanking", "UIProfile", "PanelOnlineReward" })
            {
                PopupNamed(name);
            }

            BuildHangar();
            BuildAchievements();
            BuildBadgesAndTutorial();
            menu.gameObject.SetActive(true);
        }

        // ---------------- the hangar ----------------
        static void BuildHangar()
        {
            var group = SceneKit.Make<Menu>("GroupUpgrade", canvas);
            var hangar = SceneKit.Make<StepBarSelectPlane>("Hangar", group.transform);
            hangar.particlePlanes = SceneKit.Many<ParticleSystem>("particle", AirCraftHandler.NUMBER_OF_AIRCRAFT, hangar.transform);
            hangar.avatarPlane = new List<Animator>();
            for (int i = 0; i < AirCraftHandler.NUMBER_OF_AIRCRAFT; i++)
            {
                var avatar = SceneKit.Child<SwitchControlPlane>(hangar.transform, "Avatar" + i);
                hangar.avatarPlane.Add(avatar.GetComponent<Animator>());
            }
            hangar.nameSceneTryPlane = "Choithu";
            Btn(hangar.transform, "Next", hangar.NextPlane);
            Btn(hangar.transform, "Prev", hangar.PrevPlane);
            hangar.imgValDamagebar = Filled(hangar.transform, "DamageBar");
            hangar.imgValDamageWingMan = Filled(hangar.transform, "FuelBar");
            hangar.btnBuyByStar = Btn(hangar.transform, "BtnBuyByStar", hangar.ActiveBuyPlaneByStar).gameObject;
            hangar.txtPriceByStar = Label(hangar.btnBuyByStar.transform, "Price");
            hangar.btnBuyByGem = Btn(hangar.transform, "BtnBuyByGem", hangar.ActiveBuyPlaneByGem).gameObject;
            hangar.txtPriceByGem = Label(hangar.btnBuyByGem.transform, "Price");
            hangar.btnBuyByInApp = Btn(hangar.transform, "BtnBuyByInApp", hangar.ActiveBuyPlaneByInApp).gameObject;
            hangar.txtPriceByInApp = Label(hangar.btnBuyByInApp.transform, "Price");
            var play = Btn(hangar.transform, "BtnPlay", hangar.OnClickPlayGame);
            hangar.txtReadyPlayGame = Label(play.transform, "Text");
            hangar.GaraUnlockAnim = SceneKit.Child<SkeletonGraphic>(hangar.transform, "UnlockAnim");
            hangar.GaraUnlockAnim.gameObject.SetActive(false);
            SceneKit.Fill(hangar);
            hangar.lockObjectPlane.SetActive(false);

            var boosters = Obj(group.transform, "Boosters").transform;
            foreach (PowerUpKind kind in System.Enum.GetValues(typeof(PowerUpKind)))
            {
                var bar = SceneKit.Make<BarItemsPlane>("Booster" + kind, boosters);
                bar.typePowerUp = kind;
                var button = SceneKit.Add<Button>(bar.gameObject);
                button.onClick.AddListener(bar.SwitchActiveItem);
                SceneKit.On(bar);
            }
            hangar.itemChangeByIdPlane = boosters.GetChild(0).GetComponent<BarItemsPlane>();

            var upgrade = SceneKit.Make<UpgradeSystem>("UpgradeSystem", group.transform);
            upgrade.popupChooseScript = menu;
            upgrade.notEnoughMoneyKind = SceneKit.Many<GameObject>("NotEnough", 2, upgrade.transform);
            SceneKit.Fill(upgrade);
            upgrade.popupItem.SetActive(false);
            Btn(upgrade.popupItem.transform, "Buy", upgrade.BuyItem);
            Btn(upgrade.popupItem.transform, "Close", () => upgrade.popupItem.SetActive(false));
            upgrade.txtNameItem.transform.SetParent(upgrade.popupItem.transform, false);
            upgrade.txtPriceItem.transform.SetParent(upgrade.popupItem.transform, false);
            upgrade.popupConditionUnlockPlane.SetActive(false);
            upgrade.txtConditionUnlockPlane.transform.SetParent(upgrade.popupConditionUnlockPlane.transform, false);
            upgrade.popupNotEnoughMoney.SetActive(false);
            foreach (var kind in upgrade.notEnoughMoneyKind)
            {
                kind.transform.SetParent(upgrade.popupNotEnoughMoney.transform, false);
            }
            SceneKit.On(upgrade);
            Btn(group.transform, "Back", zui.Back);
            hangar.gameObject.SetActive(true);
        }

        // ---------------- achievements ----------------
        static void BuildAchievements()
        {
            var panel = PopupNamed("PanelAchievement");
            var pools = SceneKit.Make<SpawnPool>("SpawnGemUIAchievement", canvas);
            pools.poolName = "SpawnGemUIAchievement";
            SceneKit.On(pools);
            var money = SceneKit.Make<PoolSpawnMoney>("PoolSpawnMoney", canvas);
            SceneKit.Fill(money);
            money.starTransformUI = menu.textStar.transform;
            money.gemTransformUI = menu.textGem.transform;
            SceneKit.On(money);

            var coin = Engine.NewPrefab("GemFly");
            coin.AddComponent<Image>();
            coin.AddComponent<AnimMoneyUICtrl>().isGem = true;

            var manager = SceneKit.Make<AchievementManager>("Achievements", panel);
            SceneKit.Fill(manager);
            manager.listABar = new List<AchievementBar>();
            for (int i = 0; i < 6; i++)
            {
                var bar = SceneKit.Make<AchievementBar>("Achievement" + i, manager.hideContentT);
                bar.typeA = (AchievementType)i;
                SceneKit.Fill(bar);
                bar.isSpawnUI = true;
                bar.gemSpawnUIObj = coin.transform;
                bar.btnGetReward.name = "btnClaim";
                SceneKit.On(bar);
                manager.listABar.Add(bar);
            }
            Btn(panel, "Close", zui.ClosePopup);
            SceneKit.On(manager);
        }

        // ---------------- badges and tutorial ----------------
        static void BuildBadgesAndTutorial()
        {
            var badges = SceneKit.Make<NotificationUIAuto>("Badges", canvas);
            SceneKit.Fill(badges);
            foreach (Transform b in badges.transform)
            {
                b.gameObject.SetActive(false);
            }
            SceneKit.On(badges);

            var tutorial = SceneKit.Make<TutorialManager>("Tutorial", canvas);
            SceneKit.Fill(tutorial);
            var blur = tutorial.blurFocus.AddComponent<Image>();
            blur.rectTransform.anchorMin = Vector2.zero;
            blur.rectTransform.anchorMax = Vector2.one;
            tutorial.queueNotify = new List<Notify>();
            var steps = new[] { "MainMenu/BtnAchievement", "PanelAchievement/Achievements" };
            var raycaster = canvas.GetComponent<GraphicRaycaster>();
            var events = Object.FindObjectOfType<EventSystem>();
            for (int i = 0; i < steps.Length; i++)
            {
                var step = SceneKit.Make<Notify>("Step" + i, tutorial.transform);
                Set(step, "_raycaster", raycaster);
                Set(step, "_eventSystem", events);
                step.target = canvas.Find(steps[i]).gameObject;
                step.haveBoxInformation = false;
                step.mustBeHitTarget = true;
                SceneKit.Fill(step);
                SceneKit.On(step);
                tutorial.queueNotify.Add(step);
            }
            SceneKit.On(tutorial);
        }
    }
}
