using System.Collections.Generic;
using System.Linq;
using Elite.Data;
using UnityEngine;
using Xunit;
using ZenveZa;
using Player = ZenveZa.QuickAccess.Player;

namespace Game.Tests
{
    /// <summary>The planes' weapons in play: the booster's bullet levels, the laser plane, the homing missile.</summary>
    public class WeaponTests : PlayingTests
    {
        const string Booster = "call PowerUpHandler.AddPowerUpNumber Booters 1";
        const string ChooseBooster = "call PowerUpHandler.ChoosePowerUp Booters";

        /// <summary>
        /// The booster on each plane: its level's bullets (the F38's: its wingmen's) fly and an enemy hit by
        /// one loses their column's damage; when the item time ends, level 0's bullets are back.
        /// </summary>
        [Fact]
        public void EachPlanesBoosterFiresItsLevelsBulletsUntilTheItemTimeEnds()
        {
            foreach (var (plane, bullet, damage, dx) in new (AirCraftKind, System.Type, float, int)[]
            {
                // 0.8 to the left, the F38's right wingman (Uni Bullet Hell) flies over the enemies' path.
                (AirCraftKind.F38Lighting, typeof(UBH_PlayerBulletWingman), 5, -123),
                (AirCraftKind.GrummanF4FWildcat, typeof(PlayerBulletThree), 10, 0),
                (AirCraftKind.GrummanF6FHellcat, typeof(PlayerBulletFive), 10, 0),
                (AirCraftKind.F100, typeof(PlayerBulletDouble), 22.5f, 0),
                (AirCraftKind.Xp55, typeof(PlayerBulletRocket), 60, 0),
            })
            {
                Play.Fresh();
                PlayTests.StartLevelWith(plane, Booster, ChooseBooster, "call ShowPopUpChoose.openLevel 3");
                PlayTests.DragBy(dx);
                Play.Run("click " + PlayTests.Hud + "Booster");
                // Every fall of an enemy's HP over 4 s, and the power of the level's bullets in flight.
                var hp = new Dictionary<BaseEnemy, int>();
                var hits = new List<int>();
                float power = 0;
                for (int frame = 0; frame < 240; frame++)
                {
                    foreach (var e in LevelManager.aliveEnemy.Concat(hp.Keys).Distinct().ToList())
                    {
                        if (hp.TryGetValue(e, out var was) && was > e.currentHP) hits.Add(was - e.currentHP);
                        hp[e] = e.currentHP;
                    }
                    if (Object.FindObjectOfType(bullet) is SgkBullet flying) power = flying.power;
                    Engine.Step();
                }
                Assert.Equal(damage, power);
                Assert.Contains((int)damage, hits);
                Play.Run("wait 2.6");
                Assert.Equal(0, Player.Attack.BulletLevel);
                Assert.Null(Object.FindObjectOfType(bullet));
                Assert.NotNull(Object.FindObjectOfType<PlayerBulletBase>());
            }
        }

        /// <summary>The Xp55's weapon objects by bullet level; its laser goes off and on by its timer, off while the shot is locked.</summary>
        [Fact]
        public void TheLaserPlanesWeaponsFollowTheBulletLevelAndItsLaserBlinksUnlessTheShotIsLocked()
        {
            PlayTests.StartLevelWith(AirCraftKind.Xp55, Booster, ChooseBooster);
            var attack = (PlayerAttackLaser)Player.Attack;
            string Weapons() => string.Concat(attack.weaponSystem.Select(w => w.activeSelf ? 1 : 0));
            Play.Run("wait 3", "call PlayerAttackLaser.BulletLevel 2");
            Assert.Equal("11011", Weapons());
            Play.Run("call PlayerAttackLaser.BulletLevel 3");
            Assert.Equal("11111", Weapons());
            Play.Run("click " + PlayTests.Hud + "Booster");
            Assert.Equal("00100", Weapons());
            var line = attack.weaponSystem[2].GetComponent<LineRenderer>();
            // Frames of the next second the laser is on: about half while the shot is free.
            int LitFrames() => Enumerable.Range(0, 60).Count(_ => { Engine.Step(); return line.enabled; });
            Assert.InRange(LitFrames(), 26, 34);
            Play.Run("call PlayerAttackLaser.LockShot true", "wait 0.5");
            Assert.Equal(0, LitFrames());
            Play.Run("call PlayerAttackLaser.LockShot false", "wait 0.5");
            Assert.InRange(LitFrames(), 26, 34);
            Play.Run("wait 3");
            Assert.Equal("01010", Weapons());
        }

        /// <summary>The F100's rocket gun: its missile turns toward an enemy, flies on with none and is released at a dead zone.</summary>
        [Fact]
        public void TheF100sMissileHomesOnAnEnemyFliesOnWithoutOneAndIsReleasedAtADeadZone()
        {
            PlayTests.StartLevelWith(AirCraftKind.F100, "call ShowPopUpChoose.openLevel 3");
            MissileHommingCtrl missile = null;
            for (int frame = 0; frame < 120 && missile == null; frame++)
            {
                Engine.Step();
                missile = Object.FindObjectOfType<MissileHommingCtrl>();
            }
            var target = missile.m_target;
            Assert.Equal("Enemy", target.tag);
            float Aim() => Vector3.Dot(-missile.transform.up, (target.position - missile.transform.position).normalized);
            float before = Aim();
            Play.Run("wait 0.2");
            Assert.True(Aim() > before + 0.5f);
            Play.Run("click " + PlayTests.Hud + "Skill", "wait 1");
            Assert.Empty(LevelManager.aliveEnemy);
            var path = new List<Vector3>();
            while (missile.gameObject.activeSelf && path.Count < 600)
            {
                path.Add(missile.transform.position);
                Engine.Step();
            }
            Assert.Null(missile.m_target);
            Assert.Equal(Vector2.zero, missile.GetComponent<Rigidbody2D>().velocity);
            Assert.True(path[^1].y > path[^60].y + 3);
            var box = missile.GetComponent<Collider2D>().bounds;
            Assert.Contains(Object.FindObjectsOfType<BoxCollider2D>(), z => z.CompareTag(TagName.DeadZone) && z.bounds.Intersects(box));
        }
    }
}
