using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenveZa
{
    public enum GameStateType { Ready, Victory, GameOver }

    public enum StageMode { Normal, Hard, Crazy }

    [Serializable]
    public class MiniTurn
    {
        public GameObject enemyPrefab;
    }

    /// <summary>
    /// Spawns totalEnemy enemies when its wave begins it (BeginTurn) and is finished once that
    /// many of its enemies are gone; enemyRemain counts the ones not gone yet.
    /// </summary>
    public class TurnManager : MonoBehaviour
    {
        public int totalEnemy;
        public int enemyRemain;
        public float timeToNextEnemy = 1;
        public event Action<BaseEnemy> OnInitEnemy;
        internal bool finished;

        internal void Begin()
        {
            enemyRemain = totalEnemy;
            BeginTurn();
            if (enemyRemain <= 0) Finish();
        }

        protected virtual void BeginTurn() { }

        /// <summary>Counts a spawned enemy into this turn and the level, and restarts it.</summary>
        protected void InitEnemy(BaseEnemy enemy, MiniTurn miniTurn)
        {
            enemy.turn = this;
            enemy.kind = miniTurn.enemyPrefab.name;
            LevelManagerCore.Tally(LevelManagerCore.enemySpawned, enemy.kind);
            enemy.Restart();
            OnInitEnemy?.Invoke(enemy);
        }

        internal void EnemyRemoved()
        {
            if (--enemyRemain <= 0) Finish();
        }

        void Finish()
        {
            if (finished) return;
            finished = true;
            var wave = GetComponentInParent<WaveManager>();
            if (wave != null) wave.TurnFinished();
        }
    }

    /// <summary>A wave begins its active turn managers together and is over when all of them are.</summary>
    public class WaveManager : MonoBehaviour
    {
        public TurnManager[] mTM => GetComponentsInChildren<TurnManager>();

        public virtual void StartWave()
        {
            var turns = mTM;
            if (turns.Length == 0) SgkSingleton<LevelManagerCore>.Instance.NextWave();
            foreach (var turn in turns) turn.Begin();
        }

        internal void TurnFinished()
        {
            if (mTM.All(t => t.finished)) SgkSingleton<LevelManagerCore>.Instance.NextWave();
        }
    }

    /// <summary>
    /// Runs a level: its waves (its child WaveManagers, then those added) one after another from
    /// the frame after Start; GameOver each time the plane's HP falls to 0; Victory once the last
    /// wave is over with the plane alive (or when it is revived after that). Keeps the level's score and its tallies of enemies spawned and killed by kind.
    /// </summary>
    public class LevelManagerCore : SgkSingleton<LevelManagerCore>
    {
        public static int Score { get; private set; }
        public static readonly Dictionary<string, int> enemyKilled = new Dictionary<string, int>();
        public static readonly Dictionary<string, int> enemySpawned = new Dictionary<string, int>();
        public event Action<int> OnScoreChange;
        public event Action<GameStateType> OnGameStateChange;
        /// <summary>Raised with the wave's index as each wave starts.</summary>
        public event Action<int> OnStartWave;
        readonly List<WaveManager> waves = new List<WaveManager>();
        int current = -1;
        bool won;

        protected override void Awake()
        {
            base.Awake();
            Score = 0;
            enemyKilled.Clear();
            enemySpawned.Clear();
            LevelManager.aliveEnemy.Clear();
        }

        IEnumerator Start()
        {
            foreach (Transform child in transform)
            {
                var wave = child.GetComponent<WaveManager>();
                if (wave != null && !waves.Contains(wave)) waves.Add(wave);
            }
            var health = QuickAccess.Player.Health;
            if (health != null)
            {
                health.onCurrentHPChange += change =>
                {
                    bool wasAlive = health.CurrentHP - change > 0;
                    if (health.CurrentHP <= 0 && wasAlive) OnGameStateChange?.Invoke(GameStateType.GameOver);
                    else if (health.CurrentHP > 0 && !wasAlive && current >= waves.Count) Win();
                };
            }
            OnGameStateChange?.Invoke(GameStateType.Ready);
            yield return null;
            NextWave();
        }

        public void AddWave(WaveManager wave) => waves.Add(wave);

        public void NextWave()
        {
            if (++current < waves.Count)
            {
                OnStartWave?.Invoke(current);
                waves[current].StartWave();
            }
            else if (QuickAccess.Player.Health == null || QuickAccess.Player.Health.CurrentHP > 0)
            {
                Win();
            }
        }

        void Win()
        {
            if (won) return;
            won = true;
            StartCoroutine(Victory());
        }

        /// <summary>Victory comes at the end of the frame, once the kill that ended the last wave is fully counted.</summary>
        IEnumerator Victory()
        {
            yield return new WaitForEndOfFrame();
            OnGameStateChange?.Invoke(GameStateType.Victory);
        }

        internal void EnemyKilled(BaseEnemy enemy)
        {
            if (enemy.kind != null) Tally(enemyKilled, enemy.kind);
            Score += enemy.maxHP;
            OnScoreChange?.Invoke(Score);
        }

        internal static void Tally(Dictionary<string, int> tally, string kind)
        {
            tally.TryGetValue(kind, out int n);
            tally[kind] = n + 1;
        }
    }

    /// <summary>The level manager of a play scene; aliveEnemy lists the enemies in play.</summary>
    public class LevelManager : LevelManagerCore
    {
        public static readonly List<BaseEnemy> aliveEnemy = new List<BaseEnemy>();
    }
}
