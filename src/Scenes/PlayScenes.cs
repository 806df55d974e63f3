using System.Collections.Generic;
using Elite.Data;
using PathologicalGames;
using SWS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenveZa;

namespace Scenes
{
    /// <summary>
    /// The play scenes. Begin() builds what every play scene shares (camera, background, clouds,
    /// pools, dead zones, the plane's spawner with one prefab per aircraft kind, the UI with its HUD
    /// and overlays, and an inactive LevelManager); the builder adds its waves under Level (Wave,
    /// Turn, Enemy), then Finish() activates the scene. Build() builds the plain short "LevelN".
    /// </summary>
    public static partial class PlayScene
    {
        /// <summary>The level manager of the scene being built; its child waves run in order.</summary>
        public static LevelManager Level;
        public static UIManager UI;
        public static GameplayUI Hud;
        /// <summary>The scene's path from the top of the screen down into the bottom dead zone.</summary>
        public static PathManager Path;
        /// <summary>Prefabs of the scene being built: enemy bullet, pick-ups, explosion.</summary>
        public static GameObject EnemyBullet, Star, Gem, Explosion;
        static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>"LevelN": two waves of three enemies, a pause wave and the stage transition between them.</summary>
        public static void Build()
        {
            Begin();
            Turn(Wave<WaveManager>("Wave1"), Enemy("Enemy", 2, Star), 3, 30);
            Wave<NextWave>("NextWave");
            Wave<WaveChuyenCanh>("ChuyenCanh");
            Turn(Wave<WaveManager>("Wave2"), Enemy("EnemyGem", 1, Gem), 3, 30);
            Finish();
        }

        public static void Begin()
        {
            var cam = Root<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            Root<EventSystem>("EventSystem");
            var bg = Root<BackGround>("Background");
            SceneKit.Add<MeshRenderer>(bg.gameObject);
            bg.tex = SceneKit.Many<Texture>("tex", 1, bg.transform);
            SceneKit.Add<Bg>(bg.gameObject);
            Clouds();
            foreach (var pool in new[] { "EnemyPool", "ItemPool", "ExplosionPool" })
            {
                Root<SpawnPool>(pool).poolName = pool;
            }
            DeadZone(0, -8, 20, 2);
            DeadZone(-5, 0, 2, 20);
            DeadZone(5, 0, 2, 20);
            // High above the enemies' way in: a homing missile that flies on upward ends there.
            DeadZone(0, 20, 20, 2);
            BulletStop();
            Explosion = Prefab("Explosion");
            SceneKit.Add<ParticleSystem>(Explosion);
            EnemyBullet = Body<SgkBullet>("EnemyBullet", TagName.EnemyBullet, 0.3f).gameObject;
            EnemyBullet.GetComponent<SgkBullet>().power = 20;
            SceneKit.Add<UbhBullet>(EnemyBullet);
            Star = Item("Star", 10, 0);
            Gem = Item("Gem", 0, 1);
            Path = Root<PathManager>("Path");
            Path.waypoints = new[] { Point(Path, -1.5f, 6.5f), Point(Path, 0, 4.5f), Point(Path, 0, -9) };
            var spawn = Root<SpawnPlayer>("SpawnPlayer");
            spawn.point = Point(spawn, 0, -3.5f);
            spawn.players = Planes();
            BuildUI();
            Level = Root<LevelManager>("LevelManager");
        }

        /// <summary>Activates the scene's objects in the order they were made.</summary>
        public static void Finish()
        {
            foreach (var go in roots)
            {
                SceneKit.On(go);
            }
            roots.Clear();
        }

        public static T Wave<T>(string name) where T : WaveManager => SceneKit.Child<T>(Level, name);

        /// <summary>A turn of the wave: count enemies of the prefab, a second apart, base HP hp (times the mode's factor).</summary>
        public static MiniDesignEx1 Turn(WaveManager wave, BaseEnemy enemy, int count, int hp)
        {
            var turn = SceneKit.Child<MiniDesignEx1>(wave, "Turn");
            turn.transform.position = Path.waypoints[0].position;
            turn.listMiniTurn = new[] { new MiniTurnEx1 { enemyPrefab = enemy.gameObject, number = count, ParamEx1 = new ParamTurnEx1 { speedTurn = 3, hpTurn = hp } } };
            return turn;
        }

        /// <summary>
        /// An enemy plane prefab on the scene's path: it drops `drops` of the item as it enters (the
        /// path's first waypoint event) and fires at the plane a second after it appears, then
        /// every 1.5 s.
        /// </summary>
        public static DragonFly Enemy(string name, int drops, GameObject item)
        {
            var fly = Prefab(name, "Enemy").AddComponent<DragonFly>();
            fly.box = fly.gameObject.AddComponent<PolygonCollider2D>();
            fly.box.isTrigger = true;
            fly.dieExplosion = Explosion;
            fly.SoSao = drops;
            fly.TypeStar = new[] { item };
            var move = fly.gameObject.AddComponent<splineMove>();
            move.pathContainer = Path;
            move.events.Add(new UnityEvent());
            move.events[0].AddListener(fly.DropRandomStar);
            var shot = fly.gameObject.AddComponent<UbhBaseShot>();
            shot.m_bulletPrefab = EnemyBullet;
            var shots = fly.gameObject.AddComponent<UbhShotCtrl>();
            shots.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = 1.5f });
            SceneKit.FillAll(fly.gameObject);
            return fly;
        }

        public static void Loading()
        {
            var loading = SceneKit.Make<Loading>("Loading");
            loading.bl = SceneKit.Add<bl_SceneLoader>(loading.gameObject);
            SceneKit.On(loading);
        }

        // ---------------- parts ----------------
        static T Root<T>(string name) where T : Component
        {
            var c = SceneKit.Make<T>(name);
            roots.Add(c.gameObject);
            return c;
        }

        static Transform Point(Component parent, float x, float y)
        {
            var t = SceneKit.Make("Point" + parent.transform.childCount, parent.transform).transform;
            t.position = new Vector3(x, y, 0);
            return t;
        }

        static GameObject Prefab(string name, string tag = "Untagged")
        {
            var go = Engine.NewPrefab(name);
            go.tag = tag;
            return go;
        }

        /// <summary>A prefab with a trigger box of the size and the component T.</summary>
        static T Body<T>(string name, string tag, float size) where T : Component
        {
            var go = Prefab(name, tag);
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(size, size);
            return go.AddComponent<T>();
        }

        /// <summary>A pick-up falling down the screen.</summary>
        static GameObject Item(string name, int star, int gem)
        {
            var item = Body<GameItem>(name, TagName.Item, 0.5f);
            item.star = star;
            item.gem = gem;
            item.gameObject.AddComponent<Rigidbody2D>().velocity = new Vector2(0, -3);
            return item.gameObject;
        }

        static void DeadZone(float x, float y, float w, float h)
        {
            var zone = Root<BoxCollider2D>("DeadZone");
            zone.tag = TagName.DeadZone;
            zone.isTrigger = true;
            zone.size = new Vector2(w, h);
            zone.transform.position = new Vector3(x, y, 0);
        }

        static void Clouds()
        {
            var pool = Root<PoolCloud>("Clouds");
            pool.cloudMid1 = SceneKit.Make("CloudMid1", pool.transform);
            pool.cloudMid2 = SceneKit.Make("CloudMid2", pool.transform);
            for (int i = 0; i < 3; i++)
            {
                var cloud = SceneKit.Child<Cloud>(pool, "Cloud" + i);
                cloud.top = 8;
                cloud.bot = -8;
                cloud.transform.position = new Vector3(2 * i - 2, 6 * i - 6, 0);
            }
        }
    }
}
