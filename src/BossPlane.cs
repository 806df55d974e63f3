using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using ZenveZa;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Elite;
using Elite.Data;

public class BossPlane : BattleShip
{
    public GameObject[] Star;
    [SerializeField]
    float timeLoopDropItem = 15;
    [SerializeField]
    float timeStartLoop = 10;
    public int SoSao = 15;
    public GameObject[] TypeItem;
    /// <summary>
    /// Runs on each enable, so a pooled reuse restores full HP, shows the warning and the health
    /// bar again and drops items again.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(WaitWarning());
        StartCoroutine(Wait());
        currentHP = maxHP;
        // Items drop every timeLoopDropItem seconds starting after timeStartLoop; the defaults
        // give 10s, then every 15s. OnDisable cancels it.
        InvokeRepeating("DropItem", timeStartLoop, timeLoopDropItem);
    }

    private void OnDisable()
    {
        CancelInvoke("DropItem");
    }

    IEnumerator WaitWarning()
    {
        // Waiting to the end of the frame spawns the warning one frame after enable.
        yield return new WaitForEndOfFrame();

        PoolManager.Pools["ItemPool"].Spawn(Warning, new Vector2(0.0f, 4f), Quaternion.identity);
    }

    void Start()
    {

        thisTrans = transform;
        SgkSingleton<PoolCloud>.Instance.onStop = true;
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(4f);
        SgkSingleton<UIManager>.Instance.BarBoss.gameObject.SetActive(true);
    }

    /// <summary>
    /// The bar fill is currentHP/maxHP, for example 30/120 gives 0.25. At zero HP the bar hides,
    /// every on-screen bullet is released back to its pool in reverse order so removals don't shift
    /// the indices, and boss quests count in the scenes whose name contains "Level" and in "Boss".
    /// </summary>
    public void DescreaseHealth()
    {
        SgkSingleton<UIManager>.Instance.HpBarBoss.fillAmount = (float)currentHP / maxHP;

        if (currentHP <= 0)
        {
            SgkSingleton<UIManager>.Instance.BarBoss.gameObject.SetActive(false);

            for (int i = SgkBullet.onScreenBulletList.Count - 1; i >= 0; i--)
            {
                UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(SgkBullet.onScreenBulletList[i].GetComponent<UbhBullet>(), false);
            }
            if (SceneManager.GetActiveScene().name.Contains("Level") || SceneManager.GetActiveScene().name == "Boss")
            {
                DailyQuestHandler.Instance.PlusQuest(1, DailyQuestType.DestroyBosses);
                AchievementHandler.Instance.PlusAchievement(AchievementType.DestroyBosses, 1);
            }
        }
    }
    public void SetSpeed(float speed)
    {
        M_SplineMove.ChangeSpeed(speed);
    }
    public CircleCollider2D box;
    public void SetBox()
    {
        box.enabled = true;
    }
    public void DropItem()
    {
        PoolManager.Pools["ItemPool"].Spawn(TypeItem[Random.Range(0, TypeItem.Length)], thisTrans.position, Quaternion.identity);
    }
    public void StopPath()
    {
        M_SplineMove.Pause(0f);
    }
    public void DropStar()
    {
        for (int i = 0; i < SoSao; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(Star[Random.Range(0, Star.Length)], thisTrans.position, Quaternion.identity);
        }
    }
    protected override void OnTriggerEnter2D(Collider2D col)
    {
        base.OnTriggerEnter2D(col);
        if (col.tag == "PlayerBullet")
        {
            DescreaseHealth();
        }
    }
}
