/*
 * Flashes two effect objects in response to player events and provides a global "damage all
 * enemies" action. Using a skill shows giatSet for one real-time second, and any HP change below
 * -1 briefly shows nhay. Invoking the static TakeDameAllEnemy first releases every on-screen
 * bullet to the pool, then deals takeDameEnemyWhenDie damage to every alive enemy 0.2 seconds
 * later. The handler is added in Start and removed in OnDestroy, so the static delegate drops this
 * instance when it is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenveZa;

public class GameEffect : MonoBehaviour {
    public GameObject giatSet;
    public GameObject nhay;
    public static System.Action TakeDameAllEnemy;
    [SerializeField] private int takeDameEnemyWhenDie = 500;

    // Use this for initialization
    void Start()
    {
        TakeDameAllEnemy += MinusHPAllEnemy;

        QuickAccess.Player.Attack.onUseSkill += (x) =>
        {
            if (!giatSet.activeInHierarchy)
                StartCoroutine(Wait());
        };

        QuickAccess.Player.Health.onCurrentHPChange += (hpChange) =>
        {
            // Only drops larger than 1 flash: -5 shows nhay, while -1 or any heal does not; the
            // active check stops a second flash from overlapping.
            if (hpChange < -1 && !nhay.activeInHierarchy)
            {
                nhay.SetActive(true);
                this.Delay(1, () => nhay.SetActive(false));

            }
        };
    }

    private void OnDestroy()
    {
        TakeDameAllEnemy -= MinusHPAllEnemy;
    }

    #region Skill effect
    IEnumerator Wait()
    {
        giatSet.SetActive(true);
        // Real-time wait, so the one second is not stretched while GameplayUI slows timeScale to
        // 0.1 after a skill.
        yield return new WaitForSecondsRealtime(1f);
        giatSet.SetActive(false);
    }
    #endregion

    #region Damage all enemies
    private void MinusHPAllEnemy()
    {
        StartCoroutine(DelayMinusHPAllEnemy());


        // Walks from the end so the loop stays valid if releasing a bullet removes it from
        // onScreenBulletList.
        for (int i = ZenveZa.SgkBullet.onScreenBulletList.Count - 1; i >= 0; i--)
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(ZenveZa.SgkBullet.onScreenBulletList[i].GetComponent<UbhBullet>(), false);
        }
    }

    IEnumerator DelayMinusHPAllEnemy()
    {
        // Scaled time: this pause stretches if timeScale is lowered.
        yield return new WaitForSeconds(0.2f);

        // Iterates backwards in case an enemy killed by this damage leaves aliveEnemy.
        for (int i = ZenveZa.LevelManager.aliveEnemy.Count - 1; i >= 0; i--)
        {
            ZenveZa.LevelManager.aliveEnemy[i].OnTakeDamage(takeDameEnemyWhenDie);
        }
    }
    #endregion
}
