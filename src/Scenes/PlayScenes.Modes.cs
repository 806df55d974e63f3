using SWS;
using UnityEngine;
using ZenveZa;
using static Scenes.SceneKit;

namespace Scenes
{
    /// <summary>
    /// The play scenes of the other modes, on the level builder: "Boss" (one boss plane),
    /// "EndLess" (waves generated from a zigzag of hard levels) and "Choithu" (a locked plane's
    /// short trial).
    /// </summary>
    public static partial class PlayScene
    {
        /// <summary>"Boss": a boss plane flies in, stops, fires at the plane and drops a star or a gem every 4 s from 2 s on, until it is shot down.</summary>
        public static void Boss()
        {
            Begin();
            var path = Root<PathManager>("BossPath");
            path.waypoints = new[] { Point(path, 0, 8), Point(path, 0, 3) };
            var boss = Prefab("Boss", "Enemy").AddComponent<BossPlane>();
            boss.box = boss.gameObject.AddComponent<CircleCollider2D>();
            boss.box.isTrigger = true;
            boss.box.radius = 1.5f;
            boss.dieExplosion = Explosion;
            boss.IsBoss = true;
            boss.Warning = Prefab("Warning");
            boss.Star = new[] { Star };
            boss.TypeItem = new[] { Star, Gem };
            Set(boss, "timeStartLoop", 2f);
            Set(boss, "timeLoopDropItem", 4f);
            boss.point = new Transform[0];
            boss.gameObject.AddComponent<splineMove>().pathContainer = path;
            Shooter(boss, 1.2f);
            SceneKit.FillAll(boss.gameObject);
            Turn(Wave<WaveManager>("BossWave"), boss, 1, 300).transform.position = path.waypoints[0].position;
            Finish();
        }

        /// <summary>
        /// "EndLess": the level manager's waves come from a WaveCacheManager; its zigzag of hard
        /// levels (1, 2, then 3, 1, 2 repeated at 1.5 times the HP) picks one of the hard level's wave
        /// prefabs each time; hard level 3 is the stage transition, which swaps the background.
        /// </summary>
        public static void EndLess()
        {
            Begin();
            var cache = Root<WaveCacheManager>("WaveCache");
            cache.levelManager = Level;
            cache.zigZags = new[] { new ZigZag { zigzag = "1,2", coeff = 1 }, new ZigZag { zigzag = "3,1,2", coeff = 1.5f } };
            var change = Engine.NewPrefab("WaveChuyenCanh").AddComponent<WaveChuyenCanhEndLess>();
            Set(change, "typeBgNextWave", 2);
            cache.wavePrefabos = new[]
            {
                new GOContainer { hardLevel = 1, gos = new[] { WavePrefab("Easy", Enemy("Enemy", 1, Star), 3) } },
                new GOContainer { hardLevel = 2, gos = new[] { WavePrefab("HardA", FastEnemy(), 3), WavePrefab("HardB", Enemy("EnemyGem", 1, Gem), 4) } },
                new GOContainer { hardLevel = 3, gos = new[] { change.gameObject } },
            };
            Finish();
        }

        /// <summary>"Choithu": one wave of four fast-firing enemies for the locked plane chosen in the hangar.</summary>
        public static void Trial()
        {
            Begin();
            Turn(Wave<WaveManager>("Wave1"), FastEnemy(), 4, 30);
            Finish();
        }

        /// <summary>An enemy plane that fires every half second.</summary>
        static DragonFly FastEnemy()
        {
            var fast = Enemy("EnemyFast", 1, Star);
            fast.GetComponent<UbhShotCtrl>().m_shotList[0].m_afterDelay = 0.5f;
            return fast;
        }

        static GameObject WavePrefab(string name, BaseEnemy enemy, int count)
        {
            var wave = Engine.NewPrefab("Wave" + name).AddComponent<WaveManager>();
            Turn(wave, enemy, count, 30);
            return wave.gameObject;
        }

        /// <summary>Fires at the plane every `every` seconds, a second after it appears.</summary>
        static void Shooter(Component enemy, float every)
        {
            var shot = enemy.gameObject.AddComponent<UbhBaseShot>();
            shot.m_bulletPrefab = EnemyBullet;
            enemy.gameObject.AddComponent<UbhShotCtrl>().m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = every });
        }
    }
}
