/*
 * Plays whole levels through the Play command runner and single Engine.Step frames, then checks
 * enemies, spawners and bosses by position, pool counts, kill counts and quest counters. Every
 * test starts each level with StartLevel, which goes through the menu and hangar and steps until
 * the level scene is loaded. Await, Frames and the scripted waits then advance time in known
 * amounts, so each assertion sees the state after a set number of frames. Frames treats a second
 * as 60 steps, and Await's 600-step cap is read the same way.
 */
using System.Collections.Generic;
using System.Linq;
using Elite.Data;
using PathologicalGames;
using UnityEngine;
using Xunit;
using ZenveZa;
using Player = ZenveZa.QuickAccess.Player;

namespace Game.Tests
{
    /// <summary>The levels that fly the scripts' other enemies, spawners and bosses.</summary>
    public class EnemyTests : PlayingTests
    {
        /// <summary>Plays the level from the menu's hangar (once the menu's cover has gone), the plane following the finger; returns before its first wave.</summary>
        static void StartLevel(int level)
        {
            // The commands run in order. Touch control is set before play, so the later "touch x
            // y" commands steer the plane by finger position.
            Play.Run("call SceneManager.LoadScene Menu", "wait 1.1", "call SettingHandler.ChangeControlType Touch",
                "call ShowPopUpChoose.openLevel " + level, "call ZUIManager.OpenMenu GroupUpgrade", "click Canvas/GroupUpgrade/Hangar/BtnPlay");
            // Steps at most 30 frames for the scene to change. If loading never finishes, the
            // assert fails the test instead of looping forever.
            for (int frame = 0; frame < 30 && Play.Scene != "Level" + level; frame++) Engine.Step();
            Assert.Equal("Level" + level, Play.Scene);
        }

        /// <summary>
        /// Returns null when no active object of type T exists, and Await relies on that to keep
        /// waiting.
        /// </summary>
        static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

        /// <summary>Runs frames until an active T shows (at most 10 s), and returns it.</summary>
        static T Await<T>() where T : Object
        {
            // If nothing shows within 600 steps, the final Find returns null and the caller fails
            // on its first use of the result.
            for (int frame = 0; frame < 600 && Find<T>() == null; frame++) Engine.Step();
            return Find<T>();
        }

        /// <summary>Runs the seconds frame by frame, calling each after every frame.</summary>
        static void Frames(float seconds, System.Action each)
        {
            // Runs seconds * 60 steps, so Frames(4, ...) runs 240. The callback follows every
            // step, including the last, so tracked minimums see every frame.
            for (int frame = 0; frame < seconds * 60; frame++)
            {
                Engine.Step();
                each();
            }
        }

        /// <summary>
        /// A kind that has no entry yet reads 0 instead of throwing.
        /// </summary>
        static int Killed(string kind) => LevelManagerCore.enemyKilled.TryGetValue(kind, out int n) ? n : 0;
        static int Items => PoolManager.Pools["ItemPool"].Count;
        /// <summary>The scene's explosions spawned so far (not the bullets' own).</summary>
        static int Explosions => PoolManager.Pools["ExplosionPool"].group.Cast<Transform>().Count(t => t.name.StartsWith("Explosion"));
        /// <summary>The cosine between where the gun points (its -up) and the plane.</summary>
        static float Aim(Component gun) => Vector3.Dot(-gun.transform.up, (Player.transform.position - gun.transform.position).normalized);

        [Fact]
        public void TheBattleshipsTurretsAimFireAndFallOneByOneThenTheHullStopsAndExplodes()
        {
            StartLevel(8);
            var hull = Await<BattleShip>();
            var guns = hull.allGun.ToArray();
            Play.Run("wait 1.5");
            // After 1.5 s the first two turrets still sit exactly at their offsets on the moving
            // hull, and both aim at the plane.
            Assert.All(guns.Take(2), g => Assert.Equal(hull.transform.TransformPoint(g.offsetToBody), g.transform.position));
            Assert.All(guns.Take(2), g => Assert.InRange(Aim(g), 0.99f, 1));
            Assert.NotEmpty(SgkBullet.onScreenBulletList);
            // The hull's gun list holds just these two guns at this point.
            Assert.Equal(guns.Take(2), hull.allGun);
            Assert.Equal((hull.transform.position + new Vector3(0, -0.8f)).ToString(), hull.GetComponentInChildren<ParticleSystem>().transform.position.ToString());
            // Holding the finger at two screen points for a second each turns the plane's fire
            // onto each turret in turn.
            Play.Run("touch 310 480", "wait 1", "touch 770 480", "wait 1");
            Assert.Empty(hull.allGun);
            Assert.Equal(3, hull.GetComponentsInChildren<ParticleSystem>().Length);
            Assert.Empty(SgkBullet.onScreenBulletList);
            // The boss quest and achievement are both counted once the last gun falls, before the
            // hull itself is recorded as killed.
            Assert.Equal(1, DailyQuestHandler.Instance.dailyQuestImps[(int)DailyQuestType.DestroyBosses].process);
            Assert.Equal(1, AchievementHandler.Instance.achievements[(int)AchievementType.DestroyBosses].numberCurrentOfAchievement);
            // The hull is sampled here to show it stays in place for the next 0.5 s.
            var stopped = hull.transform.position;
            Play.Run("wait 0.5");
            Assert.Equal(stopped, hull.transform.position);
            Assert.Equal(0, Killed("BattleShip"));
            Play.Run("wait 1.5");
            Assert.Equal((1, 2, 1), (Killed("BattleShip"), Killed("Gun"), Killed("GunBig")));
            // Takes the HUD score line from the show dump and keeps what follows the first ": ",
            // quotes included.
            Assert.Equal("\"SCORE: 580\"", Play.Run("show").First(l => l.Contains("HUD/Score")).Split(": ", 2)[1]);
            Play.Run("wait 6");
            Assert.Equal("Win", Play.Scene);
        }

        [Fact]
        public void TheSubmarineSurfacesItsGunsComeOutAndItsHullIsHitOnceTheyAreGone()
        {
            StartLevel(9);
            var sub = Await<BattleShip>();
            var guns = sub.allGun.ToArray();
            // This collider is the one the submarine only enables once its guns are gone.
            var box = sub.GetComponentInChildren<TauNgam>().GetComponent<BoxCollider2D>();
            Play.Run("wait 6.4");
            // After 6.4 s the submarine has surfaced. Its guns are still inactive and its collider
            // is off, so its 60 HP is untouched.
            Assert.Equal("(0.00, 3.00, 0.00)", sub.transform.position.ToString());
            Assert.All(guns, g => Assert.False(g.gameObject.activeSelf));
            Assert.Equal((60, false), (sub.currentHP, box.enabled));
            // Steps at most 30 frames for the first gun to come out.
            for (int frame = 0; frame < 30 && !guns[0].gameObject.activeSelf; frame++) Engine.Step();
            Assert.All(guns, g => Assert.True(g.gameObject.activeSelf));
            Assert.Equal((60, false), (sub.currentHP, box.enabled));
            Play.Run("wait 1");
            Assert.Empty(sub.allGun);
            Assert.True(box.enabled);
            // With the guns gone the hull takes hits, but within a second it is damaged and not
            // yet destroyed.
            Assert.InRange(sub.currentHP, 1, 59);
            Play.Run("wait 1");
            Assert.Equal((1, 2), (Killed("Submarine"), Killed("Gun")));
        }

        [Fact]
        public void EachEnemyKindMovesAsItsCodeSaysFallsToTheGunsCountsAndDrops()
        {
            // DragonRotate: at the bend of its path it speeds up with its trail on and fires.
            StartLevel(10);
            // The wait below has no frame cap. It runs until the first enemy bullet is on screen.
            var rotate = Await<DragonRotate>();
            while (SgkBullet.onScreenBulletList.Count == 0) Engine.Step();
            Assert.Equal((true, 5f, true), (rotate.trail.activeSelf, rotate.M_SplineMove.speed, rotate.ubhShotCtrl.enabled));
            Play.Run("wait 2.5");
            // Three rotating enemies are killed, the UI's enemy count agrees, and three items sit
            // in the item pool.
            Assert.Equal((3, 3, 3), (Killed("EnemyRotate"), UIManager.Instance.numberEnemy, Items));

            // The mini boss's gun animation leads its shots; it lets out children beside it, which fly up
            // first; the skill finishes it.
            StartLevel(11);
            var boss = Await<DragonFly>();
            var child = Await<EnemyChidBoss2>();
            Assert.Contains("shoot", boss.GetComponent<Animator>().Triggers);
            Assert.Equal((boss.transform.position + new Vector3(0.64f, 0)).ToString(), child.transform.position.ToString());
            Play.Run("wait 1");
            Assert.True(child.transform.position.y > boss.transform.position.y + 1);
            Play.Run("click UI/ScreenManager/HUD/Skill", "wait 3");
            // Integer division turns stars into whole tens. For example, 25 stars add 2 to the
            // pooled item count.
            Assert.Equal((1, 3 + 2 + 2), (Killed("MiniBoss"), Items + Player.State.Star / 10));

            // Three kinds home on the plane from their second waypoint and fall to its guns.
            StartLevel(12);
            float closest = 99;
            // Keeps the smallest distance from any enemy to the plane over 240 frames. Appending
            // the running minimum keeps Min from throwing on frames with no enemies.
            Frames(4, () => closest = Object.FindObjectsOfType<BaseEnemy>().Select(e => Vector3.Distance(e.transform.position, Player.transform.position)).Append(closest).Min());
            Assert.InRange(closest, 0, 1);
            Assert.Equal((1, 1, 1, 3), (Killed("EnemyFollow"), Killed("EnemySon"), Killed("EnemyChaser"), UIManager.Instance.numberEnemy));
            Assert.Equal(2 + 2 + 1, Items + Player.State.Star / 10);

            // MoveLeftRight turns at the wall; the shot that kills it also blows up its wreck.
            StartLevel(14);
            var walker = Await<MoveLeftRight>();
            float leftmost = 0;
            // Starting at 0 means only positions left of the centre line are recorded.
            Frames(1, () => leftmost = Mathf.Min(leftmost, walker.transform.position.x));
            Assert.True(walker.isLeft);
            Assert.InRange(leftmost, -2.3f, -1.8f);
            Play.Run("wait 1.5");
            Assert.Equal(2, Killed("EnemyLeftRight"));
            // Each of the two kills adds two explosions.
            Assert.Equal(2 * 2, Explosions);
        }

        [Fact]
        public void TheSpawnersPutAnEnemyAtEachOfTheirPositionsOrUnderTheirWarning5sLater()
        {
            StartLevel(13);
            var spawned = new List<string>();
            // The handler is attached after the level starts, so only enemies spawned from here on
            // are recorded as "ID position".
            Find<MiniDesignEx2>().OnInitEnemy += e => spawned.Add($"{e.ID} {e.transform.position}");
            Play.Run("wait 1.2");
            Assert.Equal(new[] { "Enemy39 (-1.50, 4.00, 0.00)", "Enemy39 (1.50, 4.00, 0.00)", "FollowPlaneShip (1.00, 5.00, 0.00)" }, spawned);
            // The children fly up, then home on the plane.
            Assert.All(Object.FindObjectsOfType<EnemyChildBoss5>(), c => Assert.True(c.GetComponent<Rigidbody2D>().velocity.y > 0));
            Play.Run("wait 3.4");
            var homing = Object.FindObjectsOfType<EnemyChildBoss5>();
            Assert.NotEmpty(homing);
            // The upper bound sits just above 1 so that rounding in the normalized vectors cannot
            // fail an exact alignment.
            Assert.All(homing, c => Assert.InRange(Vector3.Dot(c.GetComponent<Rigidbody2D>().velocity.normalized, (Player.transform.position - c.transform.position).normalized), 0.95f, 1.0001f));

            StartLevel(15);
            var jets = new List<(float time, string at)>();
            float start = Time.time;
            var bomb = Find<MiniDesignExBomb>();
            bomb.OnInitEnemy += e => jets.Add((Time.time - start, e.transform.position.ToString()));
            // Two turns of one jet each: the second jet is the second turn's.
            var turn = bomb.listMiniTurn[0];
            turn.number = 1;
            bomb.listMiniTurn = new[] { turn, new MiniTurnExBomb { enemyPrefab = turn.enemyPrefab, number = 1, ParamEx1 = new ParamTurnEx1 { speedTurn = 5, hpTurn = 30 } } };
            var kinds = new List<string>();
            // Records each jet's spline speed and max HP, so the two turns can be told apart by "3
            // 20" and "5 30".
            bomb.OnInitEnemy += e => kinds.Add(e.M_SplineMove.speed + " " + e.maxHP);
            Play.Run("wait 0.1");
            // The warning appears within 0.1 s, well before any jet.
            Assert.Equal("(0.00, 7.13, 0.00)", Find<WarningBomb>().transform.position.ToString());
            Play.Run("wait 4.8");
            // Nothing has spawned by 4.9 s. By 7.3 s both jets have spawned at the same point, the
            // first at 5 to 5.1 s and the second about 2 s later.
            Assert.Empty(jets);
            Play.Run("wait 2.4");
            Assert.Equal(new[] { "(0.00, 5.00, 0.00)", "(0.00, 5.00, 0.00)" }, jets.Select(j => j.at));
            Assert.InRange(jets[0].time, 5, 5.1f);
            Assert.InRange(jets[1].time - jets[0].time, 1.95f, 2.05f);
            Assert.Equal(new[] { "3 20", "5 30" }, kinds);
        }

        [Fact]
        public void Level1sIntroShipBlowsUpAndSailsOffItsWarningShowsAndItsSeaRepeats()
        {
            StartLevel(1);
            var ship = Find<Ship>();
            var sea = Object.FindObjectsOfType<RepeatingBackground>().Select(r => r.transform).ToArray();
            // The warning is placed at level start, before the ship's sequence runs.
            Assert.Equal("(0.00, 4.00, 0.00)", GameObject.Find("Warning001").transform.position.ToString());
            Play.Run("wait 7.8");
            Assert.False(ship.tauvo.activeSelf || ship.partical1.activeSelf);
            // The explosion count is sampled just before the blast, so only the ship's three new
            // explosions are compared.
            int before = Explosions;
            Play.Run("wait 1.1");
            Assert.True(ship.partical1.activeSelf && ship.partical2.activeSelf && ship.partical3.activeSelf && ship.tauvo.activeSelf);
            Assert.Equal(before + 3, Explosions);
            Assert.Equal("(0.00, -2.00, 0.00)", ship.transform.position.ToString());
            Play.Run("wait 9");
            Assert.False(ship.gameObject.activeSelf);
            // By then the ship has moved up to y 12 and been deactivated.
            Assert.Equal("(0.00, 12.00, 0.00)", ship.transform.position.ToString());
            Assert.All(sea, t => Assert.InRange(t.position.y, -17, 17));
            // The two sea pieces stay 17 units apart, compared after rounding to one decimal
            // place.
            Assert.Equal(17, Mathf.Abs(sea[0].position.y - sea[1].position.y), 1);
        }
    }
}
