/*
 * Builds the result screens as trees under a canvas. Each builder makes its result component
 * inactive, hangs labels, counters and buttons under it, and wires them to the component's fields.
 * It then activates the component through SceneKit.On, which first gives every still-null Unity
 * field a placeholder. Register maps scene names to these builders and to PlayScene's mode
 * builders.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scenes.SceneKit;

namespace Scenes
{
    /// <summary>
    /// The result screens: "Win" and "Lose" (EndGameUI), "EndBoss" (EndBoss) and "End EndLess"
    /// (EndEndLess). They read the result statics the level's UIManager sets before loading them.
    /// Register also names the other modes' play scenes (PlayScenes.Modes.cs).
    /// </summary>
    public static class ResultScenes
    {
        public static void Register()
        {
            // Both names use the same builder, so Win and Lose get identical object trees.
            Engine.RegisterScene("Win", BuildLevelResult);
            Engine.RegisterScene("Lose", BuildLevelResult);
            Engine.RegisterScene("EndBoss", BuildEndBoss);
            Engine.RegisterScene("End EndLess", BuildEndEndLess);
            Engine.RegisterScene("Boss", PlayScene.Boss);
            Engine.RegisterScene("EndLess", PlayScene.EndLess);
            Engine.RegisterScene("Choithu", PlayScene.Trial);
        }

        /// <summary>The level result: counters, the three objective rows (Win only), x2, next, restart and the rating prompt.</summary>
        static void BuildLevelResult()
        {
            // The canvas is already active, but this object stays inactive until SceneKit.On at
            // the end, so EndGameUI's Awake runs only after every field below is set.
            var ui = SceneKit.Make<EndGameUI>("EndGameUI", Canvas());
            var t = ui.transform;
            ui.bl = SceneKit.Add<bl_SceneLoader>(ui.gameObject);
            ui.level = Label(t, "Level");
            ui.star = Label(t, "Stars", "0");
            ui.total = Label(t, "Score", "0");
            ui.totalStar = Label(t, "BestScore", "0");
            ui.newScore = NewScore(t);

            ui.starsGameObject = SceneKit.Make("Objectives", t);
            // rows and goals pair by index. Row i feeds index i of the four arrays below, which
            // are sized 3 to match.
            string[] rows = { "Cleared", "Hp80", "Kills95" }, goals = { "Clear the level", "Keep 80% HP", "Kill 95% of the enemies" };
            ui.TextstarMission = new Text[3];
            ui.checkMission = new Transform[3];
            ui.allStars = new Image[3];
            ui.AnimStar = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var row = Label(ui.starsGameObject.transform, rows[i], goals[i]).transform;
                ui.TextstarMission[i] = Label(row, "Reward");
                ui.checkMission[i] = Label(row, "Check", "done").transform;
                ui.AnimStar[i] = Label(row, "NewMedal", "+1 medal").gameObject;
                // The medal image is full (fill 1) but disabled, so it takes no space on screen
                // until the component enables it.
                ui.allStars[i] = Filled(row, "Medal", 1);
                ui.allStars[i].enabled = false;
                // The reward text, the check mark and the medal label start inactive, so each row
                // first shows only its goal text.
                foreach (var hidden in new[] { ui.TextstarMission[i].gameObject, ui.checkMission[i].gameObject, ui.AnimStar[i] })
                {
                    hidden.SetActive(false);
                }
            }

            // The x2 button starts hidden, and its star counter is a child, so the counter hides
            // with it.
            ui.x2Star = Btn(t, "X2Star", ui.WatchAds);
            ui.scorex2Star = Label(ui.x2Star.transform, "Stars", "0");
            ui.x2Star.gameObject.SetActive(false);
            Btn(t, "Next", ui.NextLevel);
            Btn(t, "Restart", ui.ReStart);

            ui.Rating = SceneKit.Make("Rating", t);
            ui.textChangeRate = Label(ui.Rating.transform, "Text", "Do you like the game?");
            // buttonRate holds RateNow at index 0 and RateLow at index 1; Close is wired but not
            // stored.
            ui.buttonRate = new[] { Btn(ui.Rating.transform, "RateNow", ui.RateNow).gameObject, Btn(ui.Rating.transform, "RateLow", ui.CloseRating).gameObject };
            Btn(ui.Rating.transform, "Close", ui.CanceRating);
            SceneKit.On(ui);
        }

        /// <summary>The boss result: damage, stars and gems counters and the way back.</summary>
        static void BuildEndBoss()
        {
            var end = SceneKit.Make<EndBoss>("EndBoss", Canvas());
            end.bl = SceneKit.Add<bl_SceneLoader>(end.gameObject);
            // Counters keeps argument order: texttotal[0] is damage, [1] stars, [2] gems.
            end.texttotal = Counters(end.transform, "Damage", "Stars", "Gems");
            Btn(end.transform, "Menu", end.ButtonMenu);
            SceneKit.On(end);
        }

        /// <summary>The endless result: kills, stars and score counters, the endless mission's progress and the NEW badge.</summary>
        static void BuildEndEndLess()
        {
            var end = SceneKit.Make<EndEndLess>("EndEndLess", Canvas());
            var t = end.transform;
            end.bl = SceneKit.Add<bl_SceneLoader>(end.gameObject);
            // texttotal[0] is kills, [1] stars and [2] score.
            end.texttotal = Counters(t, "Kills", "Stars", "Score");
            end.nameMission = Label(t, "Mission");
            end.txtProgess = Label(t, "Progress");
            // The progress bar starts empty, at fill 0.
            end.imgProgess = Filled(t, "ProgressBar");
            end.NewScore = NewScore(t);
            Btn(t, "Menu", end.ButtonMenu);
            SceneKit.On(end);
        }

        /// <summary>The screen's active canvas, with the event system.</summary>
        static Transform Canvas()
        {
            // The event system is activated before the canvas, because Unity UI buttons get no
            // clicks without one in the scene.
            SceneKit.On(SceneKit.Make<EventSystem>("EventSystem"));
            var canvas = SceneKit.Make<Canvas>("Canvas");
            // The canvas is switched on directly, not through On, so its fields are never given
            // placeholders.
            canvas.gameObject.SetActive(true);
            return canvas.transform;
        }

        /// <summary>The NEW badge of a best score, hidden.</summary>
        static Image NewScore(Transform parent)
        {
            var badge = SceneKit.Child<Image>(parent, "NewScore");
            Label(badge, "Text", "NEW");
            badge.gameObject.SetActive(false);
            return badge;
        }

        static Text[] Counters(Transform parent, params string[] names)
        {
            // An empty names list gives an empty array and makes no labels.
            var list = new Text[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                list[i] = Label(parent, names[i], "0");
            }
            return list;
        }
    }
}
