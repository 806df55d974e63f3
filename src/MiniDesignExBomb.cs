/*
 * A turn manager that first shows a warning object for each enemy and spawns the enemy itself
 * after a delay. The warning comes from ItemPool at a fixed point. timeDelay seconds later, the
 * enemy appears at the warning's x and the manager's y and z. Start raises every mini-turn's count
 * to at least one and sums the counts into totalEnemy, and BeginTurn schedules that many warnings.
 * Speed and HP come from each mini-turn's ParamEx1, with HP scaled by the difficulty chosen in
 * modePlay.
 */
using PathologicalGames;
using UnityEngine;
using ZenveZa;
using Elite.Data;

public class MiniDesignExBomb : TurnManager
{
    public MiniTurnExBomb[] listMiniTurn;

    [SerializeField] private GameObject Warning;
    [HideInInspector] public WarningBomb warningBomb;
    private float timeDelay = 5f;
    private Vector2 posWarning = new Vector2(0f, 7.13f);
    protected virtual void Start()
    {
        totalEnemy = 0;
        if (listMiniTurn.Length > 0)
        {
            foreach (MiniTurnExBomb mini in listMiniTurn)
            {
                // Zero or negative counts become 1, so every mini-turn spawns at least one enemy.
                if(mini.number <= 0)
                {
                    mini.number = 1;
                }
                totalEnemy += mini.number;
            }
        }
    }

    protected override void BeginTurn()
    {
        // Spawns go through the turns in order, each turn giving its number of them; i is this
        // spawn's turn, kept for its enemy.
        int spawned = 0;
        this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
        {
            // Example: with counts [2, 3], spawns 0 and 1 give i = 0. For spawn 2, left is 2 ≥ 2,
            // so left drops to 0 and i becomes 1, and 0 < 3 stops the loop.
            int i = 0, left = spawned++;
            while (left >= listMiniTurn[i].number) left -= listMiniTurn[i++].number;
            // The warning appears at (0, 7.13) with no rotation. Its position is read only when
            // the delay ends.
            var myInstanceWarning = PoolManager.Pools["ItemPool"].Spawn(Warning, posWarning, Quaternion.identity);
            this.Delay(timeDelay, () =>
            {
                // Each delayed callback uses its own captured warning, so overlapping delays don't
                // mix positions. The public warningBomb field only ends up holding the most recent
                // one.
                warningBomb = myInstanceWarning.GetComponent<WarningBomb>();
                var enemy = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[i].enemyPrefab,
                new Vector3(warningBomb.transform.position.x, transform.position.y, transform.position.z), transform.rotation, transform);
                BaseEnemy baseEnemy = enemy.GetComponent<BaseEnemy>();
                baseEnemy.M_SplineMove.speed = listMiniTurn[i].ParamEx1.speedTurn;
                // HP uses the same difficulty mapping as the other turn managers: 1 selects hard,
                // 2 selects crazy, and anything else selects normal, with the multiplier cast to
                // int.
                if (ShowPopUpChoose.modePlay == 1)
                {
                    baseEnemy.maxHP = listMiniTurn[i].ParamEx1.hpTurn * (int)PersistentSingleton<GameStatistic>.Instance.modeHard;
                }
                else if (ShowPopUpChoose.modePlay == 2)
                {
                    baseEnemy.maxHP = listMiniTurn[i].ParamEx1.hpTurn * (int)PersistentSingleton<GameStatistic>.Instance.modeCrazy;
                }
                else
                {
                    baseEnemy.maxHP = listMiniTurn[i].ParamEx1.hpTurn * (int)PersistentSingleton<GameStatistic>.Instance.modeNormal;
                }
                InitEnemy(baseEnemy, listMiniTurn[i]);
            });
           
        }, true);
        base.BeginTurn();
    }
}

/// <summary>
/// Mini-turn that spawns a given number of enemies, each one preceded by a warning.
/// </summary>
[System.Serializable]
public class MiniTurnExBomb : MiniTurn
{
    [Tooltip("Số lượng enemy được sinh ra")]
    public int number;
    public ParamTurnEx1 ParamEx1;
}

/// <summary>
/// Speed and base HP pair, with the same shape as ParamTurnEx2.
/// </summary>
[System.Serializable]
public class ParamTurnExBomb
{
    public float speedTurn = 4;
    public int hpTurn = 4;
}
