/*
 * Builds the menu scene in code: a main camera with its map script, an event system, a world-space
 * level map, and a UI canvas whose controllers get their fields set directly, with no serialized
 * scene behind them. Build fixes the order. The canvas root and the static canvas field come
 * first, then the map, then the menu, which needs the map. Each later part reads the static fields
 * canvas, menu and zui that earlier steps set. Popups are found or made by name through
 * PopupNamed, so several parts can fill the same popup. The map and canvas are passed to
 * SceneKit.On only after every part has finished.
 */
using System.Collections.Generic;
using System.Linq;
using Elite.Data;
using NewUI;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Scenes.SceneKit;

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
        /// <summary>
        /// The ZUIManager on the canvas root. The Close buttons of the ZUI popups call its
        /// ClosePopup, the hangar's Back calls its Back, and BuildMenu makes MainMenu its current
        /// menu.
        /// </summary>
        static ZUIManager zui;

        public static void Build()
        {
            var camera = SceneKit.Make<Camera>("Main Camera");
            // The MainCamera tag is what Unity's Camera.main looks up.
            camera.tag = "MainCamera";
            // A new camera looks along +z, so at z = -10 it sees the map objects, which all sit at
            // z = 0.
            camera.transform.position = new Vector3(0, 0, -10);
            // MapCamera is added before the camera is switched on, so it is already present when
            // the object activates.
            SceneKit.Add<MapCamera>(camera.gameObject);
            SceneKit.On(camera);
            SceneKit.On(SceneKit.Make<EventSystem>("EventSystem"));

            // The root carries ZUIManager, CanvasScaler and GraphicRaycaster. BuildTools and
            // BuildBadgesAndTutorial later fetch the scaler and raycaster from it with
            // GetComponent.
            var root = SceneKit.Make<Canvas>("Canvas");
            zui = SceneKit.Add<ZUIManager>(root.gameObject);
            SceneKit.Add<CanvasScaler>(root.gameObject);
            SceneKit.Add<GraphicRaycaster>(root.gameObject);
            // This is set before any Build part runs, because PopupNamed and every Obj(canvas, …)
            // call depend on it.
            canvas = root.transform;
            // The map is built before the menu because BuildMenu takes the map's
            // SetLastLevelUnlock and puts each mode's grid, border and sky under the map.
            var map = BuildMap();
            BuildMenu(map);
            BuildShop();
            BuildOnline();
            BuildTools();
            // The map and canvas are switched on last, after every part has set its fields.
            SceneKit.On(map);
            SceneKit.On(root);
        }

        static partial void BuildShop();
        static partial void BuildOnline();

        // ---------------- helpers ----------------
        static GameObject Obj(Transform parent, string name, bool active = true)
        {
            // The object is made first and its active flag set after; active defaults to true.
            var go = SceneKit.Make(name, parent);
            go.SetActive(active);
            return go;
        }

        /// <summary>A ZUI popup of the canvas (closed), made once; the parts add their content to it.</summary>
        static Transform PopupNamed(string name)
        {
            // Transform.Find with a plain name looks only at the canvas's direct children. A
            // second call with a name already used returns the existing popup instead of a
            // duplicate.
            var found = canvas.Find(name);
            if (found != null)
            {
                return found;
            }
            // Otherwise a new Popup is made as a child of the canvas, and the transform of Cover's
            // result is returned.
            return Cover(SceneKit.Make<Popup>(name, canvas).gameObject).transform;
        }

        // ---------------- the level map ----------------
        /// <summary>
        /// 20 level points in a zigzag up the map (world objects a tap picks), each with its number,
        /// lock (child 1), medals, and the highest-level markers (3, 4); the path's dots between
        /// them laid by CreateLines, as in the editor.
        /// </summary>
        static GameObject BuildMap()
        {
            var map = SceneKit.Make("Map");
            var levelsMap = SceneKit.Add<LevelsMap>(map);
            var levelsRoot = Obj(map.transform, "Levels");
            // One slot per level, filled in order, so levels[i] holds the level numbered i + 1.
            var levels = new Transform[LevelsMap.NUMBER_OF_LEVELS];
            for (int i = 0; i < levels.Length; i++)
            {
                var level = Obj(levelsRoot.transform, "Level" + (i + 1));
                // The 2D box collider is what a tap hits to pick the level.
                level.AddComponent<BoxCollider2D>();
                // X alternates between -1.2 for even indexes and 1.2 for odd ones, and y rises by
                // 1.6 per level. Level 1 (i = 0) sits at (-1.2, -3), level 2 at (1.2, -1.4), and
                // level 20 (i = 19) at (1.2, 27.4).
                level.transform.position = new Vector3(i % 2 == 0 ? -1.2f : 1.2f, -3 + i * 1.6f, 0);
                // The order of these five children sets their sibling indexes: Number 0, Lock 1,
                // Medals 2, Marker 3, MarkerGlow 4. The summary refers to these indexes, so
                // inserting or reordering children shifts them.
                Label(level.transform, "Number", (i + 1).ToString());
                Label(level.transform, "Lock", "locked");
                Obj(level.transform, "Medals");
                Label(level.transform, "Marker", "highest");
                Obj(level.transform, "MarkerGlow").AddComponent<Animator>();
                levels[i] = level.transform;
            }
            levelsMap.levels = levels;
            var character = SceneKit.Make<ChangeAnimationCharacter>("Character", map.transform);
            // One plane object per aircraft, all hidden here.
            character.anim = SceneKit.Many<GameObject>("plane", AirCraftHandler.NUMBER_OF_AIRCRAFT, character.transform);
            foreach (var plane in character.anim)
            {
                plane.SetActive(false);
            }
            // On returns the component it was given, so its transform becomes the map's character.
            levelsMap.character = SceneKit.On(character).transform;

            var lines = SceneKit.Make<LinesController>("Lines", map.transform);
            var drawer = SceneKit.Add<CreateLines>(lines.gameObject);
            // The dot prefab gets its SpriteRenderer before DrawLines uses it.
            drawer.dot = Engine.NewPrefab("dot");
            drawer.dot.AddComponent<SpriteRenderer>();
            drawer.positionOfMap = levels;
            // DrawLines places its lines at the scene root, so afterwards they are collected by
            // the Line_ name prefix. Any other root object with that prefix would be collected
            // too.
            drawer.DrawLines();
            var lineList = Engine.Roots().Where(r => r.name.StartsWith("Line_")).Select(r => r.transform).ToArray();
            foreach (var line in lineList)
            {
                // The true flag keeps each line's world position while it is moved under Lines.
                line.SetParent(lines.transform, true);
            }
            // These two fields are set by name through Set rather than assigned directly.
            Set(lines, "lines", lineList);
            // The dot sprites are in mode order Normal, Hard, Crazy. This matches modeNames in
            // BuildMenu and the background sprites below.
            Set(lines, "spriteDot", new[] { Sprite.Blank("dotNormal"), Sprite.Blank("dotHard"), Sprite.Blank("dotCrazy") });
            SceneKit.On(lines);

            // SetLastLevelUnlock sits on the Levels root and shares the LinesController built
            // above. BuildMenu later finds it through the map.
            var unlock = SceneKit.Add<SetLastLevelUnlock>(levelsRoot);
            unlock.linesController = lines;
            // After SetLastLevelUnlock has hidden the other markers, the top level's glow is the
            // only active animator (index 0: KeyTop is never written).
            SceneKit.Add<RotateLevel>(levelsRoot);
            var background = SceneKit.Make<UpdateHinhAnhModePlay>("Background", map.transform);
            // There is one map sprite per mode, in the same Normal, Hard, Crazy order as the dots.
            background.sprites = new[] { Sprite.Blank("mapNormal"), Sprite.Blank("mapHard"), Sprite.Blank("mapCrazy") };
            SceneKit.On(background);
            return map;
        }

        // ---------------- the menu ----------------
        static void BuildMenu(GameObject map)
        {
            // This static field is set here and read by later parts. UpgradeSystem takes it as
            // popupChooseScript, and the money pool aims at its star and gem texts.
            menu = SceneKit.Make<ShowPopUpChoose>("MenuManager", canvas);
            // The true argument makes GetComponentInChildren include inactive objects, since the
            // map has not been switched on yet.
            menu.setLastLevelUnlock = map.GetComponentInChildren<SetLastLevelUnlock>(true);
            // The shop and achievement buttons below pass indexes 0 and 1, which match the first
            // two names here; PanelQuit is third.
            menu.arrayStringPopUp = new[] { "ShopGame", "PanelAchievement", "PanelQuit" };
            // The shop tab arrays start empty, not null.
            menu.TypesPackShop = new GameObject[0];
            menu.LightTypesPackShop = new GameObject[0];

            var header = Obj(canvas, "Header").transform;
            menu.textStar = Label(header, "Star");
            menu.textGem = Label(header, "Gem");
            menu.textMedal = Label(header, "Medal");
            Btn(header, "AddStar", menu.ButtonAddStar);
            Btn(header, "AddGem", menu.ButtonAddGem);

            // A locked mode's lock sits over its button and takes its taps.
            var modes = Obj(canvas, "Modes").transform;
            // Every per-mode array is indexed 0 Normal, 1 Hard, 2 Crazy.
            string[] modeNames = { "Normal", "Hard", "Crazy" };
            menu.LightModePlay = new GameObject[3];
            menu.LuoiMode = new GameObject[3];
            menu.VienMode = new GameObject[3];
            menu.BG = new GameObject[3];
            // Normal has no lock, so there are only two locks: LockMode[m - 1] belongs to mode m.
            menu.LockMode = new Button[2];
            for (int i = 0; i < 3; i++)
            {
                // The loop index is copied so each lambda keeps its own mode. Captured directly, i
                // would read 3 once the loop ends.
                int mode = i;
                var b = Btn(modes, "Mode" + modeNames[i], () =>
                {
                    // While a mode's lock is active, tapping the mode does the same as tapping its
                    // lock. For Crazy, mode is 2, so LockMode[1] is checked and ButtonLockMode(1)
                    // runs. Normal (mode 0) always goes straight to ChosseModePlay.
                    if (mode > 0 && menu.LockMode[mode - 1].gameObject.activeSelf) menu.LockMode[mode - 1].onClick.Invoke();
                    else menu.ChosseModePlay(mode);
                });
                menu.LightModePlay[i] = Label(b.transform, "Light", "selected").gameObject;
                // Each mode's grid, border and sky are made inactive under the map, not under the
                // canvas.
                menu.LuoiMode[i] = Obj(map.transform, "Grid" + modeNames[i], false);
                menu.VienMode[i] = Obj(map.transform, "Border" + modeNames[i], false);
                menu.BG[i] = Obj(map.transform, "Sky" + modeNames[i], false);
                if (i > 0)
                {
                    menu.LockMode[i - 1] = Btn(b.transform, "Lock", () => menu.ButtonLockMode(mode - 1));
                }
            }

            var main = SceneKit.Make<Menu>("MainMenu", canvas);
            // MainMenu is registered as the current ZUI menu before it is activated.
            zui.CurActiveMenu = main;
            Btn(main.transform, "BtnFightBoss", menu.FightBoss);
            Btn(main.transform, "BtnEndLess", menu.PlayEndLess);
            Btn(main.transform, "BtnRanking", menu.Ranking);
            Btn(main.transform, "BtnOnlineReward", menu.OnlineReward);
            Btn(main.transform, "BtnShop", () => menu.ShowPopUp(0));
            Btn(main.transform, "BtnAchievement", () => menu.ShowPopUp(1));
            main.gameObject.SetActive(true);

            // This dialog is a plain inactive object that its Close button hides with
            // SetActive(false). It is not a ZUI popup.
            menu.DialogNotMedal = Cover(Obj(canvas, "DialogNotMedal", false));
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
            Btn(boss, "Close", zui.ClosePopup);
            Btn(PopupNamed("PanelNotInternet"), "Close", zui.ClosePopup);
            var quit = PopupNamed("PanelQuit");
            Btn(quit, "Yes", menu.Yes);
            Btn(quit, "No", menu.No);
            // These popups are made now, empty, so their names exist on the canvas. A later
            // PopupNamed with one of these names returns the same object.
            foreach (var name in new[] { "ShopGame", "UIRegister", "UILocalRanking", "UIProfile", "PanelOnlineReward" })
            {
                PopupNamed(name);
            }

            // The order matters. The tutorial looks up MainMenu/BtnAchievement and
            // PanelAchievement/Achievements, so BuildAchievements must run before
            // BuildBadgesAndTutorial.
            BuildHangar();
            BuildAchievements();
            BuildBadgesAndTutorial();
            // The controller is activated only after its fields and all the panels it refers to
            // are in place.
            menu.gameObject.SetActive(true);
        }

        // ---------------- the hangar ----------------
        /// <summary>The upgrade group: the plane browser (shown at the saved plane when it opens), the boosters, UpgradeSystem's popups.</summary>
        static void BuildHangar()
        {
            var group = SceneKit.Make<Menu>("GroupUpgrade", canvas);
            var hangar = SceneKit.Make<StepBarSelectPlane>("Hangar", group.transform);
            // There is one particle system per aircraft, matching the avatars below.
            hangar.particlePlanes = SceneKit.Many<ParticleSystem>("particle", AirCraftHandler.NUMBER_OF_AIRCRAFT, hangar.transform);
            hangar.scrollSnap = SceneKit.Child<HorizontalScrollSnap>(hangar.transform, "Planes");
            hangar.avatarPlane = new List<Animator>();
            for (int i = 0; i < AirCraftHandler.NUMBER_OF_AIRCRAFT; i++)
            {
                // The avatars are children of the scroll snap named Avatar0, Avatar1, and so on,
                // in aircraft order. The list holds the Animator of each one.
                hangar.avatarPlane.Add(SceneKit.Child<SwitchControlPlane>(hangar.scrollSnap.transform, "Avatar" + i).GetComponent<Animator>());
            }
            hangar.nameSceneTryPlane = "Choithu";
            Btn(hangar.transform, "Next", hangar.NextPlane);
            Btn(hangar.transform, "Prev", hangar.PrevPlane);
            hangar.txtNamePlane = Label(hangar.transform, "Name");
            hangar.lockObjectPlane = Label(hangar.transform, "Lock", "locked").gameObject;
            hangar.imgValDamagebar = Filled(hangar.transform, "DamageBar");
            hangar.imgValDamageWingMan = Filled(hangar.transform, "FuelBar");
            // The buy buttons are stored as GameObjects, so each price label is put under that
            // button's transform.
            hangar.btnBuyByStar = Btn(hangar.transform, "BtnBuyByStar", hangar.ActiveBuyPlaneByStar).gameObject;
            hangar.txtPriceByStar = Label(hangar.btnBuyByStar.transform, "Price");
            hangar.btnBuyByGem = Btn(hangar.transform, "BtnBuyByGem", hangar.ActiveBuyPlaneByGem).gameObject;
            hangar.txtPriceByGem = Label(hangar.btnBuyByGem.transform, "Price");
            hangar.btnBuyByInApp = Btn(hangar.transform, "BtnBuyByInApp", hangar.ActiveBuyPlaneByInApp).gameObject;
            hangar.txtPriceByInApp = Label(hangar.btnBuyByInApp.transform, "Price");
            var play = Btn(hangar.transform, "BtnPlay", hangar.OnClickPlayGame);
            hangar.txtReadyPlayGame = Label(play.transform, "Text");
            hangar.GaraUnlockAnim = SceneKit.Child<SkeletonGraphic>(hangar.transform, "UnlockAnim");
            // The unlock animation is hidden until it is needed.
            hangar.GaraUnlockAnim.gameObject.SetActive(false);
            var events = SceneKit.Add<EventStateGameObject>(hangar.gameObject);
            // All four events are created so none of them is null; only onEnable gets a listener.
            events.onAwake = new UnityEvent();
            events.onStart = new UnityEvent();
            events.onEnable = new UnityEvent();
            events.onDisable = new UnityEvent();
            // Each time the hangar is enabled it calls OpenSelectPlane.
            events.onEnable.AddListener(() => hangar.OpenSelectPlane());

            var boosters = Obj(group.transform, "Boosters").transform;
            // There is one booster bar per PowerUpKind, in order of value, and each bar's
            // typePowerUp is that kind.
            foreach (PowerUpKind kind in System.Enum.GetValues(typeof(PowerUpKind)))
            {
                // The button is made without an action. Its listener is added once the
                // BarItemsPlane exists.
                var bar = Btn(boosters, "Booster" + kind, null).gameObject.AddComponent<BarItemsPlane>();
                bar.typePowerUp = kind;
                bar.GetComponent<Button>().onClick.AddListener(bar.SwitchActiveItem);
                bar.objectNumberItems = Obj(bar.transform, "Count");
                bar.numberItems = Label(bar.objectNumberItems.transform, "Number");
                bar.objectOpenBuyItem = Label(bar.transform, "Buy", "+").gameObject;
            }
            // The first booster bar, the one with the lowest PowerUpKind value, is the one the
            // hangar changes by plane.
            hangar.itemChangeByIdPlane = boosters.GetChild(0).GetComponent<BarItemsPlane>();

            Btn(group.transform, "Back", zui.Back);
            SceneKit.FillAll(group.gameObject);
            hangar.gameObject.SetActive(true);

            // Always awake (the lucky box and wheel reach the menu through it); its popups draw over the group.
            var upgrade = SceneKit.Make<UpgradeSystem>("UpgradeSystem", canvas);
            upgrade.popupChooseScript = menu;
            // The item description label sits among the boosters, not inside UpgradeSystem's
            // popups.
            upgrade.txtDescriptionItem = Label(boosters, "Description");
            upgrade.popupItem = Cover(Obj(upgrade.transform, "PopupBuyItem", false));
            upgrade.txtNameItem = Label(upgrade.popupItem.transform, "Name");
            upgrade.txtPriceItem = Label(upgrade.popupItem.transform, "Price");
            Btn(upgrade.popupItem.transform, "Buy", upgrade.BuyItem);
            Btn(upgrade.popupItem.transform, "Close", () => upgrade.popupItem.SetActive(false));
            upgrade.popupConditionUnlockPlane = Cover(Obj(upgrade.transform, "PopupConditionUnlockPlane", false));
            upgrade.txtConditionUnlockPlane = Label(upgrade.popupConditionUnlockPlane.transform, "Text");
            Btn(upgrade.popupConditionUnlockPlane.transform, "Close", () => upgrade.popupConditionUnlockPlane.SetActive(false));
            upgrade.popupNotEnoughMoney = Cover(Obj(upgrade.transform, "PopupNotEnoughMoney", false));
            // Index 0 is the star message and index 1 the gem message.
            upgrade.notEnoughMoneyKind = new[]
            {
                Label(upgrade.popupNotEnoughMoney.transform, "Stars", "not enough stars").gameObject,
                Label(upgrade.popupNotEnoughMoney.transform, "Gems", "not enough gems").gameObject,
            };
            Btn(upgrade.popupNotEnoughMoney.transform, "Close", () => upgrade.popupNotEnoughMoney.SetActive(false));
            SceneKit.On(upgrade);
        }

        // ---------------- achievements ----------------
        /// <summary>Six rows, parked in the hidden holder until the panel opens; a claim flies a star or gem (by the row's reward) from the pool to its counter.</summary>
        static void BuildAchievements()
        {
            var panel = PopupNamed("PanelAchievement");
            var pools = SceneKit.Make<SpawnPool>("SpawnGemUIAchievement", canvas);
            // The pool's name is the same as its object's name.
            pools.poolName = "SpawnGemUIAchievement";
            SceneKit.On(pools);
            var money = SceneKit.Make<PoolSpawnMoney>("PoolSpawnMoney", canvas);
            // Flying coins head for the star and gem counters in the header.
            money.starTransformUI = menu.textStar.transform;
            money.gemTransformUI = menu.textGem.transform;
            SceneKit.On(money);

            var coins = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                // Index 0 is the flying star and index 1 the flying gem; only the gem has isGem
                // set.
                var coin = Engine.NewPrefab(i == 0 ? "StarFly" : "GemFly");
                coin.AddComponent<Image>();
                coin.AddComponent<AnimMoneyUICtrl>().isGem = i == 1;
                coins[i] = coin.transform;
            }

            var manager = SceneKit.Make<AchievementManager>("Achievements", panel);
            SceneKit.Fill(manager);
            manager.listABar = new List<AchievementBar>();
            // The six rows use AchievementType values 0 to 5 and sheet rows 0 to 5 by the same
            // index.
            for (int i = 0; i < 6; i++)
            {
                var bar = SceneKit.Make<AchievementBar>("Achievement" + i, manager.hideContentT);
                bar.typeA = (AchievementType)i;
                bar.imgProcessA = Filled(bar.transform, "Progress");
                // The claim button is made without an action.
                bar.btnGetReward = Btn(bar.transform, "btnClaim", null);
                bar.isSpawnUI = true;
                // A negative rewardStar picks the gem coin; anything else picks the star. A sheet
                // row with rewardStar -1 flies coins[1] (GemFly), and one with rewardStar 5 flies
                // coins[0] (StarFly).
                bar.gemSpawnUIObj = coins[AchievementSheet.Get(i).rewardStar < 0 ? 1 : 0];
                SceneKit.On(bar);
                manager.listABar.Add(bar);
            }
            Btn(panel, "Close", zui.ClosePopup);
            SceneKit.On(manager);
        }

        // ---------------- loose parts and testers' tools ----------------
        /// <summary>
        /// The canvas's fit to the screen, the blinking images, the count-up texts, the testers'
        /// tools (each with the buttons its methods name; Testing draws its own GUI button), and
        /// last, drawn over all, the cover shown for a second when the menu is entered again.
        /// </summary>
        static void BuildTools()
        {
            var fit = SceneKit.Add<CheckRatioCanvas>(canvas.gameObject);
            fit.scaler = canvas.GetComponent<CanvasScaler>();
            // The cast works because a Canvas object's transform is a RectTransform.
            fit.rootUI = (RectTransform)canvas;

            var blink = SceneKit.Make<BlinkImageUIManager>("BlinkImageUIManager", canvas);
            blink.listImageBlink = new List<Animator>();
            for (int i = 0; i < 3; i++)
            {
                var image = SceneKit.Child<Image>(blink, "Image" + i);
                // Each of the three blink images gets an Animator added to it.
                blink.listImageBlink.Add(image.gameObject.AddComponent<Animator>());
            }
            Btn(blink, "StartBlink", blink.StartBlink);
            SceneKit.On(blink);

            var anim = SceneKit.Make<AnimText>("AnimText", canvas);
            anim.textAnim1 = Label(anim, "Text1");
            anim.textAnim2 = Label(anim, "Text2");
            anim.textAnim3 = Label(anim, "Text3");
            anim.textAnim4 = Label(anim, "Text4");
            anim.textAnim5 = Label(anim, "Text5");
            anim.textAnim6 = Label(anim, "Text6");
            Btn(anim, "ButtonAnimText", anim.ButtonAnimText);
            SceneKit.On(anim);

            var open = SceneKit.Make<OpenAllDataToTest>("OpenAllDataToTest", canvas);
            Btn(open, "OpenModeNormal", open.OpenModeNormal);
            Btn(open, "OpenModeHard", open.OpenModeHard);
            Btn(open, "OpenModeCrazy", open.OpenModeCrazy);
            Btn(open, "CompleteAllAchiement", open.CompleteAllAchiement);
            SceneKit.On(open);
            var crash = SceneKit.Make<ForceCrash>("ForceCrash", canvas);
            Btn(crash, "GetData", crash.GetData);
            // The button always calls ForceGameCrash with 0.
            Btn(crash, "ForceGameCrash", () => crash.ForceGameCrash(0));
            SceneKit.On(crash);
            SceneKit.On(SceneKit.Make<Testing>("Testing", canvas));

            // This is made last, so it is the canvas's last sibling and draws over all the others.
            var hide = SceneKit.Make<HideBoxMenu>("HideBoxMenu", canvas);
            hide.groupHide = Cover(Obj(hide.transform, "GroupHide", false));
            SceneKit.On(hide);
        }

        // ---------------- badges and tutorial ----------------
        /// <summary>The red dots (named by their fields), and the tutorial: focus the achievements button, then a claim button.</summary>
        static void BuildBadgesAndTutorial()
        {
            var badges = SceneKit.Make<NotificationUIAuto>("Badges", canvas);
            SceneKit.Fill(badges);
            // Each child that Fill made becomes a hidden "!" badge.
            foreach (Transform b in badges.transform)
            {
                b.gameObject.AddComponent<Text>().text = "!";
                b.gameObject.SetActive(false);
            }
            SceneKit.On(badges);

            var tutorial = SceneKit.Make<TutorialManager>("Tutorial", canvas);
            tutorial.blurFocus = Cover(Obj(tutorial.transform, "BlurFocus", false));
            tutorial.objectNotify = Label(tutorial.transform, "Pointer", "tap here").gameObject;
            tutorial.objectNotify.SetActive(false);
            tutorial.queueNotify = new List<Notify>();
            // The paths are looked up from the canvas with Transform.Find, so each name must match
            // the objects built earlier. A missing one makes canvas.Find return null, and the
            // .gameObject access below fails.
            var steps = new[] { "MainMenu/BtnAchievement", "PanelAchievement/Achievements" };
            var raycaster = canvas.GetComponent<GraphicRaycaster>();
            // FindObjectOfType returns only active objects; the EventSystem made in Build was
            // passed to On when it was created.
            var events = Object.FindObjectOfType<EventSystem>();
            for (int i = 0; i < steps.Length; i++)
            {
                var step = SceneKit.Make<Notify>("Step" + i, tutorial.transform);
                // The raycaster and event system are set by name through Set.
                Set(step, "_raycaster", raycaster);
                Set(step, "_eventSystem", events);
                step.target = canvas.Find(steps[i]).gameObject;
                step.haveBoxInformation = false;
                // Steps are queued in the order of the paths, so the achievements button comes
                // first and then the claim area.
                step.mustBeHitTarget = true;
                SceneKit.On(step);
                tutorial.queueNotify.Add(step);
            }
            SceneKit.On(tutorial);
        }
    }
}
