/*
 * Laser variant of the player attack, whose weapons are plain GameObjects switched on and off by
 * bullet level rather than configured. Outside the Demo scene, CheckBullet listens to
 * onBulletLevelChange and switches on the weapon set for the current level. skillPower comes from
 * the skill upgrade sheet there and is 8 in Demo. The skill damages every alive enemy and releases
 * every on-screen bullet.
 */
using System.Collections;
using System.Collections.Generic;
using ZenveZa;
using ZenveZa.QuickAccess;
using UnityEngine;
using Elite.Data;
using UnityEngine.SceneManagement;
public class PlayerAttackLaser : APlayerAttack
{
    public GameObject[] weaponSystem;

    public bool isLock = false;
    public int skillPower;

    public override bool LockShot
    {
        get
        {
            return base.LockShot;
        }

        set
        {
            base.LockShot = value;
        }
    }

    public override int BulletLevel
    {
        get
        {
            return base.BulletLevel;
        }

        set
        {
            base.BulletLevel = value;
        }
    }

    private void Start()
    {
        BulletLevel = 0;
        // After a 3 s delay, unless the bullet level has risen by then, weapons 1 and 3 are enabled
        // and all others disabled.
        StartCoroutine(Wait());
        if (SceneManager.GetActiveScene().name == "Demo")
        {
            skillPower = 8;
        }
        else
        {
            // In Demo there is no subscription, so the weapons keep the layout set by Wait.
            onBulletLevelChange += CheckBullet;
            skillPower = UpgradeSkillSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Skill)).damage;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3f);
        if (BulletLevel != 0)
        {
            yield break;
        }
        for (int i = 0; i < weaponSystem.Length; i++)
        {
            weaponSystem[i].SetActive(i == 1 || i == 3);
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added, as in Demo, does nothing.
        onBulletLevelChange -= CheckBullet;
    }

    public override void UseSkill(string skillName = "default")
    {
        // Unlike the other attack, the skill name is passed up unchanged.
        base.UseSkill(skillName);
        for (int i = LevelManager.aliveEnemy.Count - 1; i >= 0; i--)
        {
            LevelManager.aliveEnemy[i].OnTakeDamage(skillPower);
        }
        for (int i = SgkBullet.onScreenBulletList.Count - 1; i >= 0; i--)
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(SgkBullet.onScreenBulletList[i].GetComponent<UbhBullet>());
        }
    }

    void CheckBullet(int level)
    {
        // The parameter is overwritten with the current BulletLevel, so the property decides the
        // layout. Levels outside 0–4 change nothing.
        switch (level = BulletLevel)
        {
            case 0:
                Debug.Log("1111111111");
                for (int i = 0; i < weaponSystem.Length; i++)
                {
                    weaponSystem[i].SetActive(i == 1 || i == 3);
                }
                break;
            case 1:
                Debug.Log("222222");
                for (int i = 0; i < weaponSystem.Length; i++)
                {
                    weaponSystem[i].SetActive(i == 1 || i == 3);
                }
                break;
            // Level 2 adds weapons 0 and 4 to the base pair 1 and 3. Level 3 turns on all five.
            // Level 4 leaves only weapon 2. Indices past the array length are simply never
            // reached.
            case 2:
                Debug.Log("333333");
                for (int i = 0; i < weaponSystem.Length; i++)
                {
                    weaponSystem[i].SetActive(i == 0 || i == 1 || i == 3 || i == 4);
                }
                break;
            case 3:
                Debug.Log("4444444");
                for (int i = 0; i < weaponSystem.Length; i++)
                {
                    weaponSystem[i].SetActive(i == 0 || i == 1 || i == 2 || i == 3 || i == 4);
                }
                break;
            case 4:
                Debug.Log("555555");
                for (int i = 0; i < weaponSystem.Length; i++)
                {
                    weaponSystem[i].SetActive(i == 2);
                }
                break;
        }
    }
}
