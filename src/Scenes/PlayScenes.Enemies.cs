using System;
using System.Collections.Generic;
using SWS;
using UnityEngine;
using UnityEngine.Events;
using ZenveZa;
using ZenveZa.Demo;
using static Scenes.SceneKit;
using Object = UnityEngine.Object;

namespace Scenes
{
    /// <summary>
    /// The levels that fly the scripts' other enemies, spawners and bosses, each short: Level1 adds
    /// its intro ship, its warning and the repeating sea to Build()'s level; Level8 to Level15 each
    /// hold one wave of their own. A behaviour that Unity starts by an event is called by the
    /// enemy's path as it reaches the waypoint (splineMove.events) or by the clip its Animator
    /// plays (an AnimationEvent at its time, for the calls that take an object).
    /// </summary>
    public static partial class PlayScene
    {
        /// <summary>The builders of the levels that are not Build()'s plain level, by number.</summary>
        public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>
        {
            [1] = Level1, [8] = Level8, [9] = Level9, [10] = Level10, [11] = Level11, [12] = Level12, [13] = Level13, [14] = Level14, [15] = Level15,
        };

        /// <summary>
        /// "Level1": Build()'s level; the intro ship blows up in three places and sails off, the
        /// warning shows as the level opens, and the sea under it repeats.
        /// </summary>
        public static void Level1()
        {
            Build();
            var ship = Root<Ship>("Ship");
            ship.transform.position = new Vector3(0, -2, 0);
            ship.endPoint = new Vector3(0, 12, 0);
            ship.Ex1 = ship.Ex2 = Explosion;
            ship.point1 = Point(ship, -0.5f, -2.5f);
            ship.point2 = Point(ship, 0.5f, -2);
            ship.point3 = Point(ship, 0, -1.5f);
            ship.partical1 = Make("Partical1", ship.transform);
            ship.partical2 = Make("Partical2", ship.transform);
            ship.partical3 = Make("Partical3", ship.transform);
            ship.tauvo = Make("Tauvo", ship.transform);
            Root<UpdateWarning>("UpdateWarning").Warning = Prefab("Warning");
            for (int i = 0; i < 2; i++)
            {
                var sea = Root<RepeatingBackground>("Sea" + i);
                // The collider only gives the tile's height; it touches nothing.
                sea.groundCollider = Add<BoxCollider2D>(sea.gameObject);
                sea.groundCollider.size = new Vector2(6, 10);
                sea.groundCollider.enabled = false;
                Add<Rigidbody2D>(sea.gameObject);
                sea.speed = 2;
                sea.transform.position = new Vector3(0, i * 10 * sea.saiso, 0);
            }
            Finish();
        }

        /// <summary>
        /// "Level8": the battleship. Its turn spawns the hull (a boss with a warning, that no bullet
        /// harms) on its path and the turrets at their offsets on it; the turrets turn toward the
        /// plane and fire, and each one shot down leaves its fire on the hull. When the last one
        /// dies the hull stops, explodes and the wave ends.
        /// </summary>
        public static void Level8()
        {
            Begin();
            var hull = Hull("BattleShip", 6, 3);
            hull.IsBoss = hull.DieWhenAllGunDie = hull.VoHanMau = true;
            hull.Warning = Prefab("Warning");
            hull.maxHP = 500;
            Fleet(hull, Turret("Gun", 20, new Vector2(-1.2f, 0.3f), new Vector2(1.2f, 0.3f)), Turret("GunBig", 40, new Vector2(0, -0.8f)));
            Finish();
        }

        /// <summary>
        /// "Level9": the submarine. It comes in under water with its turrets hidden, stops and
        /// surfaces at its path's second waypoint; 1.6 s later the turrets come out and fire. Its
        /// hull takes hits only once they are all shot down.
        /// </summary>
        public static void Level9()
        {
            Begin();
            var hull = Hull("Submarine", 7, 3, -9);
            Set(hull, "isTauNgam", true);
            hull.maxHP = 60;
            var sub = SceneKit.Child<TauNgam>(hull, "Hull");
            sub.battleShip = hull;
            sub.anim = Add<Animator>(hull.gameObject);
            sub.box = Add<BoxCollider2D>(sub.gameObject);
            sub.box.isTrigger = true;
            sub.box.size = new Vector2(1, 3);
            sub.box.enabled = false;
            At(hull, 1, sub.StopPatch);
            At(hull, 1, sub.SetActionTroiLen);
            Fleet(hull, Turret("Gun", 20, new Vector2(0, 0.8f), new Vector2(0, -0.6f)));
            Finish();
        }

        /// <summary>
        /// "Level10": three enemies that drop a star as they come in and, at the bend of their
        /// path, turn: they speed up with a trail and start firing (DragonRotate).
        /// </summary>
        public static void Level10()
        {
            Begin();
            var rotate = Foe<DragonRotate>("EnemyRotate");
            rotate.trail = Make("Trail", rotate.transform);
            rotate.anim = Clips(rotate, Clip("Enter", (0.5f, "DropStar", Star)), Clip("fly", (0.3f, "Shoot", null)));
            Shooter(rotate, 1);
            rotate.ubhShotCtrl = rotate.GetComponent<UbhShotCtrl>();
            rotate.ubhShotCtrl.enabled = false;
            rotate.ubhShotCtrl.m_startOnAwakeDelay = 0;
            Add<splineMove>(rotate.gameObject).pathContainer = Route("RotatePath", new Vector2(-2.5f, 6.5f), new Vector2(-2.5f, 2), new Vector2(2.5f, 2), new Vector2(2.5f, -9));
            At(rotate, 1, rotate.SetChangeAction);
            FillAll(rotate.gameObject);
            Turn(Wave<WaveManager>("Wave1"), rotate, 3, 10);
            Finish();
        }

        /// <summary>
        /// "Level11": a mini boss that stops at the top and fires, its gun's shoot animation leading
        /// each shot; 1 s and 2 s after it appears it lets out a child beside it, which drops two
        /// stars and flies up to the top, then homes on the plane.
        /// </summary>
        public static void Level11()
        {
            Begin();
            var child = Foe<EnemyChidBoss2>("EnemyChild");
            child.speed = 3;
            child.currentHP = child.maxHP = 20;
            Add<Rigidbody2D>(child.gameObject);
            child.anim = Clips(child, Clip("Enter", (1, "DropStar", Star)));
            FillAll(child.gameObject);
            var boss = Enemy("MiniBoss", 3, Star);
            boss.GetComponent<splineMove>().pathContainer = Route("MiniBossPath", new Vector2(0, 7), new Vector2(0, 3));
            var gun = Add<PlayAnimationGunMiniBoss1>(boss.gameObject);
            gun.isEnemyMain = true;
            gun.ubhShotCtrl = boss.GetComponent<UbhShotCtrl>();
            gun.anim = Clips(boss, Clip("Enter", (1, "SetMiniBossDie", child.gameObject), (2, "SetMiniBossDie", child.gameObject)));
            Turn(Wave<WaveManager>("Wave1"), boss, 1, 150);
            Finish();
        }

        /// <summary>
        /// "Level12": three enemies, a second apart, that come down the left and home on the plane
        /// from their path's second waypoint: one steering by its turn rate
        /// (EnemyDragonFL.EnemyFollowPlayer), one turning straight at it (EnemyPlaneSon), and a
        /// plane enemy with ActionFollowPlayer; each drops what it drops as it comes in.
        /// </summary>
        public static void Level12()
        {
            Begin();
            var path = Route("HomingPath", new Vector2(-2, 6.5f), new Vector2(-2, 3));
            var follow = Homing("EnemyFollow", path);
            At(follow, 1, follow.EnemyFollowPlayer);
            var son = Homing("EnemySon", path);
            At(son, 1, son.EnemyPlaneSon);
            var chaser = Enemy("EnemyChaser", 1, Star);
            chaser.GetComponent<splineMove>().pathContainer = path;
            var action = Add<ActionFollowPlayer>(chaser.gameObject);
            action.dragonFly = chaser;
            action.rb = Add<Rigidbody2D>(chaser.gameObject);
            At(chaser, 1, action.EnemyFollowPlayer);
            var turn = Turn(Wave<WaveManager>("Wave1"), follow, 1, 20);
            var param = turn.listMiniTurn[0].ParamEx1;
            turn.listMiniTurn = Array.ConvertAll(new BaseEnemy[] { follow, son, chaser }, e => new MiniTurnEx1 { enemyPrefab = e.gameObject, number = 1, ParamEx1 = param });
            Finish();
        }

        /// <summary>
        /// "Level13": a spawner that puts one enemy at each of its positions (MiniDesignEx2): two
        /// "Enemy39" children and one "FollowPlaneShip" child, which fly up to the top, then home
        /// on the plane.
        /// </summary>
        public static void Level13()
        {
            Begin();
            var spawner = Spawner(new Vector2(0, 4), Positions(Child5("Enemy39"), new Vector2(-1.5f, 0), new Vector2(1.5f, 0)), Positions(Child5("FollowPlaneShip"), new Vector2(1, 1)));
            spawner.timeToNextEnemy = 0.5f;
            Finish();
        }

        /// <summary>
        /// "Level14": two enemies put at their spawner's positions that go left and right between
        /// two walls, turning at each; the shot that kills one also blows up its wreck.
        /// </summary>
        public static void Level14()
        {
            Begin();
            var walker = Foe<BaseEnemy1943>("EnemyLeftRight");
            Add<splineMove>(walker.gameObject);
            var move = Add<MoveLeftRight>(walker.gameObject);
            move.baseEnemy = walker;
            move.isMoveHorizontal = true;
            move.explosionPrefab = Explosion;
            move.pointExplosion = Point(move, 0, -0.3f);
            foreach (var x in new[] { -2.4f, 2.4f })
            {
                var wall = Root<BoxCollider2D>("Wall");
                wall.tag = "CheckRayCang";
                wall.isTrigger = true;
                wall.size = new Vector2(0.2f, 6);
                wall.transform.position = new Vector3(x, 2, 0);
            }
            Spawner(new Vector2(0, 2), Positions(walker, new Vector2(-1, 0), new Vector2(1, 1)));
            Finish();
        }

        /// <summary>
        /// "Level15": the bomber spawner (MiniDesignExBomb): each time it shows its warning at the
        /// top, and 5 s later a jet comes in below it, homes on the plane for a moment, then turns
        /// away; it dies by itself 7 s after it came.
        /// </summary>
        public static void Level15()
        {
            Begin();
            var jet = Foe<EnemyDragonFL>("EnemyJetPlane");
            jet.ID = "EnemyJetPlane";
            Add<Rigidbody2D>(jet.gameObject);
            Add<splineMove>(jet.gameObject);
            Clips(jet, Clip("Enter", (0, "JetPlaneFollowPlayer", null), (0.5f, "DropStar", Star)));
            FillAll(jet.gameObject);
            var bomb = SceneKit.Child<MiniDesignExBomb>(Wave<WaveManager>("Wave1"), "Turn");
            bomb.transform.position = new Vector3(0, 5, 0);
            bomb.timeToNextEnemy = 2;
            Set(bomb, "Warning", Prefab("Warning").AddComponent<WarningBomb>().gameObject);
            bomb.listMiniTurn = new[] { new MiniTurnExBomb { enemyPrefab = jet.gameObject, number = 2, ParamEx1 = new ParamTurnEx1 { speedTurn = 3, hpTurn = 20 } } };
            Finish();
        }

        // ---------------- enemy parts ----------------
        /// <summary>An enemy prefab of kind T with a trigger box and the scene's explosion.</summary>
        static T Foe<T>(string name) where T : BaseEnemy
        {
            var foe = Body<T>(name, "Enemy", 0.8f);
            foe.dieExplosion = Explosion;
            return foe;
        }

        /// <summary>An EnemyDragonFL on the path, steered by its body, dropping two stars as it comes in.</summary>
        static EnemyDragonFL Homing(string name, PathManager path)
        {
            var fl = Foe<EnemyDragonFL>(name);
            Add<Rigidbody2D>(fl.gameObject);
            Add<splineMove>(fl.gameObject).pathContainer = path;
            Clips(fl, Clip("Enter", (0.5f, "DropStar", Star)));
            FillAll(fl.gameObject);
            return fl;
        }

        /// <summary>An EnemyChildBoss5 of the ID for a spawner's positions, dropping two stars as it comes in.</summary>
        static EnemyChildBoss5 Child5(string id)
        {
            var child = Foe<EnemyChildBoss5>(id);
            child.ID = id;
            child.speed = 3;
            Add<Rigidbody2D>(child.gameObject);
            Add<splineMove>(child.gameObject);
            child.anim = Clips(child, Clip("Enter", (0.5f, "DropStar", Star)));
            return child;
        }

        /// <summary>A MiniDesignEx2 of the wave "Wave1" at the place, a second between its enemies.</summary>
        static MiniDesignEx2 Spawner(Vector2 at, params MiniTurnEx2[] turns)
        {
            var spawner = SceneKit.Child<MiniDesignEx2>(Wave<WaveManager>("Wave1"), "Turn");
            spawner.transform.position = at;
            spawner.listMiniTurn = turns;
            return spawner;
        }

        /// <summary>The enemy prefab, of base HP 20, at each position from the spawner.</summary>
        static MiniTurnEx2 Positions(BaseEnemy enemy, params Vector2[] at)
        {
            FillAll(enemy.gameObject);
            return new MiniTurnEx2 { enemyPrefab = enemy.gameObject, startPosition = new List<Vector2>(at), ParamEx2 = new ParamTurnEx2 { hpTurn = 20 } };
        }

        /// <summary>A hull prefab (BattleShip) on its own path through (0, y) for each y, with the three points its explosions use.</summary>
        static BattleShip Hull(string name, params float[] ys)
        {
            var hull = Prefab(name, "Enemy").AddComponent<BattleShip>();
            hull.dieExplosion = Explosion;
            hull.allGun = new List<GunShip>();
            hull.point = new[] { Point(hull, -1, 0), Point(hull, 1, 0), Point(hull, 0, 1) };
            var points = Array.ConvertAll(ys, y => new Vector2(0, y));
            Add<splineMove>(hull.gameObject).pathContainer = Route(name + "Path", points);
            return hull;
        }

        /// <summary>A turret prefab at each offset on the hull, of base HP hp: it faces down (goc 0), then the plane, fires every 3 s and leaves a fire where it dies.</summary>
        static MiniTurnEx Turret(string name, int hp, params Vector2[] at)
        {
            var gun = Foe<GunShip>(name);
            var fire = Prefab("Fire");
            Add<ParticleSystem>(fire);
            gun.chayPrefab = fire.transform;
            Shooter(gun, 3);
            gun._shotCtrl = gun.GetComponent<UbhShotCtrl>();
            FillAll(gun.gameObject);
            return new MiniTurnEx { enemyPrefab = gun.gameObject, startPosition = new List<Vector2>(at), ParamEx = new ParamTurnEx { HpTurn = hp } };
        }

        /// <summary>The wave "Wave1" with the turn that spawns the hull at its path's start and its turrets.</summary>
        static void Fleet(BattleShip hull, params MiniTurnEx[] turrets)
        {
            FillAll(hull.gameObject);
            var turn = SceneKit.Child<TurnManagerBattleShip>(Wave<WaveManager>("Wave1"), "Turn");
            turn.transform.position = hull.M_SplineMove.pathContainer.waypoints[0].position;
            turn.battleshipBody = new MiniTurn { enemyPrefab = hull.gameObject };
            turn.listGunTurret = turrets;
        }

        /// <summary>A path through the points.</summary>
        static PathManager Route(string name, params Vector2[] points)
        {
            var path = Root<PathManager>(name);
            path.waypoints = Array.ConvertAll(points, p => Point(path, p.x, p.y));
            return path;
        }

        /// <summary>Has the enemy's path call the action as the enemy reaches the waypoint.</summary>
        static void At(BaseEnemy enemy, int waypoint, UnityAction call)
        {
            var move = enemy.GetComponent<splineMove>();
            while (move.events.Count <= waypoint)
            {
                move.events.Add(new UnityEvent());
            }
            move.events[waypoint].AddListener(call);
        }

        /// <summary>An Animator on the object with the clips; the first plays as the object is enabled.</summary>
        static Animator Clips(Component c, params AnimationClip[] clips)
        {
            var anim = Add<Animator>(c.gameObject);
            anim.clips = clips;
            return anim;
        }

        /// <summary>A clip that calls each function (with its object, if any) at its time.</summary>
        static AnimationClip Clip(string name, params (float time, string function, Object arg)[] events)
        {
            var clip = new AnimationClip { name = name };
            clip.events = Array.ConvertAll(events, e => new AnimationEvent { time = e.time, functionName = e.function, objectReferenceParameter = e.arg });
            return clip;
        }
    }
}
