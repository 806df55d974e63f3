/*
 * Spawns a BattleShip body from the EnemyPool, then one GunShip for each start position of each
 * MiniTurnEx. Each turret is linked to the body with its offset and given a max HP scaled by the
 * chosen difficulty. Start counts the turn's enemies as every turret position plus one for the
 * body.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PathologicalGames;
using Elite.Data;

namespace ZenveZa.Demo
{
    public class TurnManagerBattleShip : TurnManager
    {
        public MiniTurn battleshipBody;
        public MiniTurnEx[] listGunTurret;
        public float speedBattleShip = 0.8f;

        void Start()
        {
            totalEnemy = 0;
            if (listGunTurret.Length > 0)
            {
                foreach (MiniTurnEx mini in listGunTurret)
                {
                    // A turret entry with no positions gets one at the body origin, so it still
                    // spawns and counts as one turret.
                    if (mini.startPosition.Count <= 0)
                    {
                        mini.startPosition.Add(Vector3.zero);
                    }
                    totalEnemy += mini.startPosition.Count;
                }
                // Adds the body itself, so entries with 3 and 2 positions give totalEnemy 6. With
                // no entries, totalEnemy stays 0 and enemyRemain is not set here.
                totalEnemy++;
                enemyRemain = totalEnemy;
            }
        }

        protected override void BeginTurn()
        {
            Transform boss = PoolManager.Pools["EnemyPool"].Spawn(battleshipBody.enemyPrefab, transform.position, transform.rotation, transform);
            BattleShip battleShip = boss.GetComponent<BattleShip>();
            battleShip.M_SplineMove.speed = speedBattleShip;
            InitEnemy(battleShip, battleshipBody);

            foreach (MiniTurnEx mini in listGunTurret)
            {
                for (int i = 0; i < mini.startPosition.Count; i++)
                {
                    Transform gun = PoolManager.Pools["EnemyPool"].Spawn(mini.enemyPrefab, transform.position, transform.rotation, transform);
                    GunShip gunShip = gun.GetComponent<GunShip>();
                    // The body and offset must be set before the turret's first Update, which
                    // places it using both.
                    gunShip.battleshipBody = battleShip;
                    gunShip.offsetToBody = mini.startPosition[i];

                    // modePlay 1 picks the hard multiplier, 2 picks crazy, and any other value
                    // picks normal. The multiplier is cast to int first, so 1.5 counts as 1; for
                    // example, HpTurn 200 with a multiplier of 3 gives 600.
                    if(ShowPopUpChoose.modePlay == 1)
                    {
                        gunShip.maxHP = mini.ParamEx.HpTurn * (int)GameStatistic.Instance.modeHard;
                    }
                    else if(ShowPopUpChoose.modePlay == 2)
                    {
                        gunShip.maxHP = mini.ParamEx.HpTurn * (int)GameStatistic.Instance.modeCrazy;
                    }
                    else
                    {
                        gunShip.maxHP = mini.ParamEx.HpTurn * (int)GameStatistic.Instance.modeNormal;
                    }

                    InitEnemy(gunShip, mini);
                }
            }
            base.BeginTurn();
        }
    }

    [Serializable]
    public class MiniTurnEx : MiniTurn
    {
        [Tooltip("Vị trí enemy được sinh ra")]
        public List<Vector2> startPosition;

        public ParamTurnEx ParamEx;
    }

    [Serializable]
    public class ParamTurnEx
    {
        /// <summary>
        /// The turret's base HP before the difficulty multiplier, 200 by default.
        /// </summary>
        public int HpTurn = 200;
    }
}
