/*
 * Player attack for a ship with two WeaponSystem objects. weaponSystem[0] holds the main
 * configurations, chosen by bullet level. weaponSystem[1] is a side weapon that auto-fires only at
 * level 2. At Start, outside the Demo scene, each configuration's fire rate and bullet speed are
 * scaled from upgrade and aircraft data. skillPower comes from the skill upgrade sheet there, and
 * is 100 in Demo. The skill damages every alive enemy and releases every on-screen bullet.
 */
using ZenveZa;
using ZenveZa.QuickAccess;
using UnityEngine;
using Elite.Data;
using UnityEngine.SceneManagement;

public class PlayerAttack : APlayerAttack
{
    public WeaponSystem[] weaponSystem;
    public static PlayerAttack Instance;

    public bool isLock = false;
    public int skillPower;

    public override bool LockShot
    {
        set
        {
            base.LockShot = value;
            // Locking deactivates both weapon objects and unlocking reactivates them, so the array
            // needs at least two entries.
            weaponSystem[0].gameObject.SetActive(!value);
            weaponSystem[1].gameObject.SetActive(!value);
        }

        get
        {
            return base.LockShot;
        }
    }

    public override int BulletLevel
        {
            set
            {
                base.BulletLevel = value;
                if (weaponSystem != null)
                {
                    // The level picks the matching configuration index in weaponSystem[0]. A level
                    // at or past the configuration count leaves the current one equipped; with
                    // five configurations, level 4 equips configuration 4, while level 5 changes
                    // nothing.
                    if (value < weaponSystem[0].weaponConfigs.Count)
                    {
                        weaponSystem[0].EquipWeaponConfiguration(value);
                    }
                    if (value == 2)
                    {
                        weaponSystem[1].autoFire = true;
                    }
                    else
                    {
                        weaponSystem[1].autoFire = false;
                    }
                }
            }

            get
            {
                return base.BulletLevel;
            }
        }
    
        private void Start()
        {
            // Going through the property runs the setter, which equips configuration 0 and turns
            // the side weapon's auto-fire off.
            BulletLevel = 0;
   
            if(SceneManager.GetActiveScene().name == "Demo")
            {
                skillPower = 100;
            }
            else
            {
                UpDateBullet();
                skillPower = UpgradeSkillSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Skill)).damage;
            }
            // Configuration 0 was already equipped by the setter before UpDateBullet changed its
            // numbers. This equips it again after the scaling.
            if (weaponSystem[0] != null)
            {
                weaponSystem[0].EquipWeaponConfiguration(0);
            }
        }

        private void OnDestroy()
        {
        }

        public override void UseSkill(string skillName = "default;")
        {
            // The power is appended to the name passed up; with the default name and power 100,
            // the base gets "default;100".
            base.UseSkill(skillName + skillPower);
            // Both loops run from the end, so indexes stay valid if an enemy leaves aliveEnemy
            // while taking damage or a bullet leaves onScreenBulletList when released.
            for (int i = LevelManager.aliveEnemy.Count - 1; i >= 0; i--)
            {
                LevelManager.aliveEnemy[i].OnTakeDamage(skillPower);
            }

            for (int i = SgkBullet.onScreenBulletList.Count - 1; i >= 0; i--)
            {
                UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(SgkBullet.onScreenBulletList[i].GetComponent<UbhBullet>());
            }
        }

    /// <summary>
    /// Each stat is the upgrade-sheet value times the chosen aircraft's base divided by aircraft
    /// 0's base. Example: upgrade rate 0.2, chosen base 0.3 and aircraft 0 base 0.25 give 0.2 × 0.3
    /// / 0.25 = 0.24. Flying aircraft 0 leaves the upgrade value unchanged.
    /// </summary>
    private void UpDateBullet()
    {
        float _fireRate0 = AirCraftInfoSheet.Get(0).fireRateBase;
        float _bulletSpeed0 = AirCraftInfoSheet.Get(0).speedBulletBase;
        float _fireRate = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).fireRateBase;
        float _bulletSpeed = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).speedBulletBase;
        // Configuration 0 pairs the aircraft's base fire rate and speed with the 3-way upgrade
        // values.
        weaponSystem[0].weaponConfigs[0].weaponFireRate = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).fireRate3Way * _fireRate / _fireRate0;
        weaponSystem[0].weaponConfigs[0].bulletSpeed = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).speed3Way * _bulletSpeed / _bulletSpeed0;

        float _fireRate0v2 = AirCraftInfoSheet.Get(0).fireRate2Rocket;
        float _bulletSpeed0v2 = AirCraftInfoSheet.Get(0).speedBullet2Rocket;
        float _fireRatev2 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).fireRate2Rocket;
        float _bulletSpeedv2 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).speedBullet2Rocket;
        // Configuration 1 uses the 2-rocket values on both sides.
        weaponSystem[0].weaponConfigs[1].weaponFireRate = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).fireRate2Rocket * _fireRatev2 / _fireRate0v2;
        weaponSystem[0].weaponConfigs[1].bulletSpeed = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).speed2Rocket * _bulletSpeedv2 / _bulletSpeed0v2;

        float _fireRate0v3 = AirCraftInfoSheet.Get(0).fireRate3Way;
        float _bulletSpeed0v3 = AirCraftInfoSheet.Get(0).speedBullet3Wat;
        float _fireRatev3 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).fireRate3Way;
        float _bulletSpeedv3 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).speedBullet3Wat;
        float _fireRatev3_1 = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).fireRate3Way;
        float _bulletSpeedv3_1 = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).speed3Way;
        // Configuration 2 of the main weapon and configuration 0 of the side weapon get the same
        // 3-way figures.
        weaponSystem[0].weaponConfigs[2].weaponFireRate = _fireRatev3_1 * _fireRatev3 / _fireRate0v3;
        weaponSystem[1].weaponConfigs[0].weaponFireRate = _fireRatev3_1 * _fireRatev3 / _fireRate0v3;
        weaponSystem[0].weaponConfigs[2].bulletSpeed = _bulletSpeedv3_1 * _bulletSpeedv3 / _bulletSpeed0v3;
        weaponSystem[1].weaponConfigs[0].bulletSpeed = _bulletSpeedv3_1 * _bulletSpeedv3 / _bulletSpeed0v3;
        
        // The side weapon equips its configuration 0 only after that configuration's values are
        // set.
        weaponSystem[1].EquipWeaponConfiguration(0);

        float _fireRate0v4 = AirCraftInfoSheet.Get(0).fireRate5Way;
        float _bulletSpeed0v4 = AirCraftInfoSheet.Get(0).speedBullet5Way;
        float _fireRatev4 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).fireRate5Way;
        float _bulletSpeedv4 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).speedBullet5Way;
        // Configuration 3 uses the 5-way values, and configuration 4 below uses the super-rocket
        // values.
        weaponSystem[0].weaponConfigs[3].weaponFireRate = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).fireRate5Way * _fireRatev4 / _fireRate0v4;
        weaponSystem[0].weaponConfigs[3].bulletSpeed = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).speed5Way * _bulletSpeedv4 / _bulletSpeed0v4;

        float _fireRate0v5 = AirCraftInfoSheet.Get(0).m_superrocket_fireRate;
        float _bulletSpeed0v5 = AirCraftInfoSheet.Get(0).m_superrocket_speed;
        float _fireRatev5 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_superrocket_fireRate;
        float _bulletSpeedv5 = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).m_superrocket_speed;
        weaponSystem[0].weaponConfigs[4].weaponFireRate = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).fireRateSuperRocket * _fireRatev5 / _fireRate0v5;
        weaponSystem[0].weaponConfigs[4].bulletSpeed = UpgradeBulletDamageSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage)).speedSuperRocket * _bulletSpeedv5 / _bulletSpeed0v5;

    }
}
