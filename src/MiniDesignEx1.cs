/*
 * Spawns a turn's enemies one at a time from a pool, working through a list of groups that each
 * give a prefab, a count, a speed and a base HP. Start totals the group counts. BeginTurn passes
 * that total to a timed callback, which spawns from the current group and scales its HP for the
 * play mode.
 */
using UnityEngine;
using ZenveZa;
using PathologicalGames;

/// <summary>
/// Mini Turn Design with Enemy generate real time.
/// </summary>
public class MiniDesignEx1 : TurnManager
{
    public MiniTurnEx1[] listMiniTurn;

    protected virtual void Start()
    {
        totalEnemy = 0;
        if (listMiniTurn.Length > 0)
        {
            foreach (MiniTurnEx1 turn in listMiniTurn)
            {
                // A count of zero or below is raised to one, so each group spawns at least once
                // and totalEnemy matches the spawns.
                if (turn.number <= 0) turn.number = 1;
                totalEnemy += turn.number;
            }
        }
    }


    protected override void BeginTurn()
    {
        // count is captured by the callback and persists between calls. For groups {2, 3},
        // totalEnemy is 5 and count stays 0 for two spawns, then 1 for three.
        int count = 0;
        this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
        {
            Transform enemy = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[count].enemyPrefab, this.transform.position,
                this.transform.rotation, this.transform);
            BaseEnemy baseEnemy = enemy.GetComponent<BaseEnemy>();
            baseEnemy.M_SplineMove.speed = listMiniTurn[count].ParamEx1.speedTurn;
            // A modePlay of 1 or 2 picks the hard or crazy multiplier, and any other value picks
            // normal. The cast drops any fractional part.
            if(ShowPopUpChoose.modePlay==1)
            {
                baseEnemy.maxHP = listMiniTurn[count].ParamEx1.hpTurn * (int)PersistentSingleton<Elite.Data.GameStatistic>.Instance.modeHard;
            }
            else if (ShowPopUpChoose.modePlay == 2)
            {
                baseEnemy.maxHP = listMiniTurn[count].ParamEx1.hpTurn * (int)PersistentSingleton<Elite.Data.GameStatistic>.Instance.modeCrazy;
            }
            else
            {
                baseEnemy.maxHP = listMiniTurn[count].ParamEx1.hpTurn * (int)PersistentSingleton<Elite.Data.GameStatistic>.Instance.modeNormal;
            }
            InitEnemy(baseEnemy, listMiniTurn[count]);

            // The group counts are consumed in place, so they end the turn at zero.
            listMiniTurn[count].number--;
            if (listMiniTurn[count].number <= 0)
            {
                count++;
            }

        }, true);

        base.BeginTurn();
    }
}
