using System.Collections.Generic;
using Elite.Data;
using TwoDLaserPack;
using UnityEngine;
using ZenveZa;

namespace Scenes
{
    /// <summary>
    /// The play scenes' planes and their weapons. The F38, F4F, F6F and F100 fire through
    /// PlayerAttack: its gun's configurations 0 to 4 fire the base, 2-rocket, 3-way, 5-way and
    /// super-rocket bullets (each reads its own damage column), a second gun the 3-way bullets at
    /// level 2. The F38 brings its booster's wingmen, the F100 (its sheet's rocket gun) an extra gun
    /// firing homing missiles, and the Xp55 (its sheet's laser gun) is the laser variant,
    /// PlayerAttackLaser.
    /// </summary>
    public static partial class PlayScene
    {
        /// <summary>The bullets of levels 0 to 4 by the name ChangeSpriteBulletPlayer looks their sprites up with.</summary>
        static readonly string[] BulletNames = { "base", "2rocket", "3way", "5way", "superrocket" };
        const int Ranks = 6;

        /// <summary>One plane prefab per aircraft kind, in the enum's order (SpawnPlayer indexes them so).</summary>
        static GameObject[] Planes()
        {
            var sprites = BulletSprites();
            var bullets = new[]
            {
                LevelBullet<PlayerBulletBase>(0, sprites),
                LevelBullet<PlayerBulletDouble>(1, sprites),
                LevelBullet<PlayerBulletThree>(2, sprites),
                LevelBullet<PlayerBulletFive>(3, sprites),
                LevelBullet<PlayerBulletRocket>(4, sprites),
            };
            // The 5-way bullets are short shots (0.3 s) that also stop the enemy bullets they meet.
            bullets[3].AddComponent<BulletFive>();
            var planes = new GameObject[AirCraftHandler.NUMBER_OF_AIRCRAFT];
            for (int i = 0; i < planes.Length; i++)
            {
                var kind = (AirCraftKind)i;
                GameObject plane;
                if (kind == AirCraftKind.Xp55)
                {
                    plane = LaserWeapons(Body<PlayerAttackLaser>("Plane" + kind, "Player", 0.8f), bullets);
                }
                else
                {
                    var attack = Body<PlayerAttack>("Plane" + kind, "Player", 0.8f);
                    plane = attack.gameObject;
                    attack.weaponSystem = new[] { Gun(plane.transform, "Gun", 0, bullets), Gun(plane.transform, "Gun3Way", 0, bullets[2]) };
                }
                plane.AddComponent<PlayerController>();
                plane.AddComponent<PlayerHealth>();
                plane.AddComponent<PlayerState>();
                if (kind == AirCraftKind.F38Lighting)
                {
                    Wingmen(plane, sprites);
                }
                if (kind == AirCraftKind.F100)
                {
                    RocketGun(plane);
                }
                SceneKit.FillAll(plane);
                planes[i] = plane;
            }
            return planes;
        }

        /// <summary>A gun 0.6 above the plane's centre, x to the side, with one configuration per bullet prefab.</summary>
        static WeaponSystem Gun(Transform parent, string name, float x, params GameObject[] bullets)
        {
            var gun = SceneKit.Child<WeaponSystem>(parent, name);
            gun.transform.localPosition = new Vector3(x, 0.6f, 0);
            foreach (var bullet in bullets)
            {
                gun.weaponConfigs.Add(new WeaponSystem.WeaponConfiguration { bulletPrefab = bullet });
            }
            return gun;
        }

        /// <summary>The bullet of a bullet level, its sprite chosen by plane and upgrade rank.</summary>
        static GameObject LevelBullet<T>(int level, BulletPlayerSpritesData sprites) where T : SgkBullet
        {
            var bullet = Body<T>("Bullet_" + BulletNames[level], TagName.PlayerBullet, 0.3f).gameObject;
            bullet.AddComponent<SpriteRenderer>();
            var look = bullet.AddComponent<ChangeSpriteBulletPlayer>();
            SceneKit.Set(look, "nameBullet", BulletNames[level]);
            look.spritesData = sprites;
            return bullet;
        }

        /// <summary>The player bullets' sprites: blank ones under the names the bullets look up.</summary>
        static BulletPlayerSpritesData BulletSprites()
        {
            var list = new List<Sprite>();
            for (int plane = 0; plane < AirCraftHandler.NUMBER_OF_AIRCRAFT; plane++)
            {
                for (int rank = 0; rank < Ranks; rank++)
                {
                    list.Add(Sprite.Blank("bulletWingMan_" + (AirCraftKind)plane + "_" + rank));
                    foreach (var name in BulletNames)
                    {
                        list.Add(Sprite.Blank("bullet_" + (AirCraftKind)plane + "_" + name + "_" + rank));
                    }
                }
            }
            var data = ScriptableObject.CreateInstance<BulletPlayerSpritesData>();
            data.ListSprites = list.ToArray();
            return data;
        }

        /// <summary>
        /// The Xp55's five weapon objects, which PlayerAttackLaser switches by bullet level: the base
        /// guns (1, 3) at every level but 4, the 3-way guns beside them (0, 4) from level 2, and the
        /// laser (2) from level 3, alone at 4, where it also fires the super rockets. The plane starts
        /// with level 0's.
        /// </summary>
        static GameObject LaserWeapons(PlayerAttackLaser attack, GameObject[] bullets)
        {
            var t = attack.transform;
            attack.weaponSystem = new[]
            {
                Gun(t, "Gun3WayLeft", -0.5f, bullets[2]).gameObject,
                Gun(t, "GunLeft", -0.2f, bullets[0]).gameObject,
                Gun(t, "Laser", 0, bullets[4]).gameObject,
                Gun(t, "GunRight", 0.2f, bullets[0]).gameObject,
                Gun(t, "Gun3WayRight", 0.5f, bullets[2]).gameObject,
            };
            var laser = attack.weaponSystem[2];
            laser.AddComponent<LineRenderer>();
            laser.AddComponent<LineRendererLaser>().line = laser.AddComponent<LineBasedLaser>();
            foreach (var i in new[] { 0, 2, 4 })
            {
                attack.weaponSystem[i].SetActive(false);
            }
            return attack.gameObject;
        }

        /// <summary>
        /// The F38's booster wingmen: the left one fires the weapon system's wingman bullets, the right
        /// one fires through Uni Bullet Hell, straight up five times a second (ControlShoot stops it
        /// when the wingmen leave); its bullets go back to the pool after 1.3 s (BulletSingle).
        /// </summary>
        static void Wingmen(GameObject plane, BulletPlayerSpritesData sprites)
        {
            var wingman = SceneKit.Child<WingmanBooster>(plane.transform, "Wingman");
            wingman.guns = SceneKit.Make("Guns", wingman.transform);
            var bullet = Body<PlayerBulletWingman>("BulletWingman", TagName.PlayerBullet, 0.3f);
            bullet.gameObject.AddComponent<SpriteRenderer>();
            bullet.spritesData = sprites;
            Gun(wingman.guns.transform, "Left", -0.8f, bullet.gameObject);

            var ubhBullet = Body<UBH_PlayerBulletWingman>("BulletWingmanUbh", TagName.PlayerBullet, 0.3f);
            ubhBullet.gameObject.AddComponent<SpriteRenderer>();
            ubhBullet.gameObject.AddComponent<BulletSingle>();
            var t = ubhBullet.transform;
            ubhBullet.spriteBulletBasic = SceneKit.Many<Sprite>("spriteBulletBasic", Ranks, t);
            ubhBullet.spriteBulletF4F = SceneKit.Many<Sprite>("spriteBulletF4F", Ranks, t);
            ubhBullet.spriteBulletF6F = SceneKit.Many<Sprite>("spriteBulletF6F", Ranks, t);
            ubhBullet.spriteBulletF100 = SceneKit.Many<Sprite>("spriteBulletF100", Ranks, t);
            ubhBullet.spriteBulletXP55 = SceneKit.Many<Sprite>("spriteBulletXP55", Ranks, t);
            var shot = SceneKit.Child<UbhLinearShot>(wingman.guns.transform, "Right");
            shot.transform.localPosition = new Vector3(0.8f, 0.6f, 0);
            shot.m_bulletPrefab = ubhBullet.gameObject;
            shot.m_angle = 0;
            shot.m_bulletSpeed = 10;
            var shots = shot.gameObject.AddComponent<UbhShotCtrl>();
            shots.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = 0.2f });
            shot.gameObject.AddComponent<ControlShoot>().ubhShotCtrl = shots;
        }

        /// <summary>
        /// The F100's rocket gun: GunExtra hides it while the game moves the plane; GunShoot fires a
        /// homing missile (2-rocket damage) from the bullet pool a second after it shows, then every
        /// 3 s. The missile's nose is its local down.
        /// </summary>
        static void RocketGun(GameObject plane)
        {
            var missile = Body<PlayerBulletP4Missing>("Missile", TagName.PlayerBullet, 0.3f);
            missile.typeBullet = TypeBullet.Doub;
            missile.gameObject.AddComponent<Rigidbody2D>();
            var homing = missile.gameObject.AddComponent<MissileHommingCtrl>();
            homing.initialVelocity = 3;
            homing.acceleration = 3;
            homing.speedRotation = 5;
            var gun = SceneKit.Child<GunShoot>(plane.transform, "RocketGun");
            gun.transform.localPosition = new Vector3(0, 0.6f, 0);
            gun.Dan = missile.gameObject;
            SceneKit.Set(gun, "TimeWaitShoot", 1.5f);
            SceneKit.Set(gun, "TimeRepeat", 3f);
            plane.AddComponent<GunExtra>().Gun = gun.gameObject;
        }

        /// <summary>The screen's top edge: player bullets that reach it are put away (DestroyBulletPlayer).</summary>
        static void BulletStop()
        {
            var stop = Root<DestroyBulletPlayer>("DestroyBulletPlayer");
            var box = stop.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(20, 1);
            stop.transform.position = new Vector3(0, 5.5f, 0);
        }
    }
}
