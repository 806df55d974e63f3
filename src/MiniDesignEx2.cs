/*
 * A turn manager that spawns one enemy per listed start position, spaced timeToNextEnemy apart.
 * Start makes sure every mini-turn has at least one position and sums all the positions into
 * totalEnemy. BeginTurn then schedules that many spawns. Each spawn takes the first remaining
 * position of the current mini-turn and removes it. The spawner moves on to the next mini-turn
 * once that list is empty, so the position lists are used up by the turn. Each enemy gets its
 * mini-turn's speed and an HP scaled by difficulty.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using ZenveZa;
using Elite.Data;

public class MiniDesignEx2 : TurnManager
{
    public MiniTurnEx2[] listMiniTurn;

    protected virtual void Start()
    {
        totalEnemy = 0;
        if (listMiniTurn.Length > 0)
        {
            foreach (MiniTurnEx2 mini in listMiniTurn)
            {
                // A mini-turn with no positions gets one zero offset, so it still spawns one enemy
                // at the manager's own position.
                if (mini.startPosition.Count <= 0)
                {
                    mini.startPosition.Add(Vector2.zero);
                }
                totalEnemy += mini.startPosition.Count;
            }
        }
    }

    protected override void BeginTurn()
    {
        // i is shared by every spawn callback. Example: with two positions in mini-turn 0 and one
        // in mini-turn 1, spawns 1 and 2 use turn 0, and i becomes 1 after the second, so spawn 3
        // uses turn 1.
        int i = 0;
		this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
        {
            var enemy = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[i].enemyPrefab,
                transform.position + (Vector3)listMiniTurn[i].startPosition[0], transform.rotation, transform);
            BaseEnemy baseEnemy = enemy.GetComponent<BaseEnemy>();
            baseEnemy.M_SplineMove.speed = listMiniTurn[i].ParamEx2.speedTurn;
            // modePlay 1 selects modeHard, 2 selects modeCrazy and anything else selects
            // modeNormal. The multiplier is cast to int before multiplying, so hpTurn 4 with a
            // multiplier of 3 gives maxHP 12.
            if (ShowPopUpChoose.modePlay == 1)
            {
                baseEnemy.maxHP = listMiniTurn[i].ParamEx2.hpTurn * (int)PersistentSingleton<GameStatistic>.Instance.modeHard;
            } 
            else if (ShowPopUpChoose.modePlay == 2)
            {
                baseEnemy.maxHP = listMiniTurn[i].ParamEx2.hpTurn * (int)PersistentSingleton<GameStatistic>.Instance.modeCrazy;
            } 
            else
            {
                baseEnemy.maxHP = listMiniTurn[i].ParamEx2.hpTurn * (int)PersistentSingleton<GameStatistic>.Instance.modeNormal;
            }
            InitEnemy(baseEnemy, listMiniTurn[i]);
            listMiniTurn[i].startPosition.RemoveAt(0);
            if(listMiniTurn[i].startPosition.Count <= 0)
                i += 1;
        }, true);
        base.BeginTurn();
    }
}

/// <summary>
/// Mini-turn whose enemies spawn at the listed offsets from the manager's position, one enemy per
/// offset.
/// </summary>
[System.Serializable]
public class MiniTurnEx2 : MiniTurn
{
    [Tooltip("Vị trí enemy được sinh ra")]public List<Vector2> startPosition;
    public ParamTurnEx2 ParamEx2;
}

/// <summary>
/// Per-mini-turn spline speed and base HP before difficulty scaling.
/// </summary>
[System.Serializable]
public class ParamTurnEx2
{
    public float speedTurn = 4;
    public int hpTurn = 4;
}
