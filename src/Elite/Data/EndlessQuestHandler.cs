/*
 * Tracks endless-mode progress as a mission number, starting at 1, and a running count of enemies
 * killed. Both values are saved with SaveGame. When the count reaches the current mission's target
 * from EndlessMissionInfoSheet, ClaimReward pays stars, moves to the next mission and keeps the
 * surplus kills. Every change is saved at once, and again on quit.
 */
using System;
using BayatGames.SaveGamePro;

namespace Elite.Data
{
    public class EndlessQuestHandler : PersistentSingleton<EndlessQuestHandler>
    {
        /// <summary>
        /// Raised with the number of the mission just claimed, before it is advanced.
        /// </summary>
        public static event Action<int> OnClaimedReward = delegate { };
        /// <summary>
        /// -1 means not loaded yet; Awake loads them through the getters.
        /// </summary>
        int _currentMission = -1;
        public int CurrentMission
        {
            get
            {
                if (_currentMission < 0)
                {
                    _currentMission = SaveGame.Load<int>("EndlessCurrentMission");
                }
                return _currentMission;
            }
        }
        int _currentEnemy = -1;
        public int CurrentEnemy
        {
            get
            {
                if (_currentEnemy < 0)
                {
                    _currentEnemy = SaveGame.Load<int>("EndlessCurrentEnemyNumber");
                }
                return _currentEnemy;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // First run: starts at mission 1 with no enemies counted.
            if (!SaveGame.Exists("EndlessCurrentMission"))
            {
                SaveGame.Save<int>("EndlessCurrentMission", 1);
                SaveGame.Save<int>("EndlessCurrentEnemyNumber", 0);
            }
            // Loaded here, so the methods that read the fields see the saved progress.
            _currentMission = CurrentMission;
            _currentEnemy = CurrentEnemy;
        }

        public int GetQuestTarget()
        {
            // Clamps the mission to 1..sheet count before indexing the zero-based sheet. Mission 0
            // becomes 1; with 10 rows, mission 12 becomes 10, so past the last row the last target
            // repeats.
            if (_currentMission - 1 < 0)
            {
                _currentMission = 1;
            }
            if (_currentMission - 1 >= EndlessMissionInfoSheet.GetDictionary().Count)
            {
                _currentMission = EndlessMissionInfoSheet.GetDictionary().Count;
            }
            UnityEngine.Debug.Log((_currentMission - 1) + " : " + EndlessMissionInfoSheet.GetDictionary().Count);
            return EndlessMissionInfoSheet.Get(_currentMission - 1).target;
        }

        public int GetRewardOfCurrentMission()
        {
            // Uses the same clamp as GetQuestTarget, so the reward and the target come from the
            // same row.
            if (_currentMission - 1 < 0)
            {
                _currentMission = 1;
            }
            if (_currentMission - 1 >= EndlessMissionInfoSheet.GetDictionary().Count)
            {
                _currentMission = EndlessMissionInfoSheet.GetDictionary().Count;
            }
            return EndlessMissionInfoSheet.Get(_currentMission - 1).reward;
        }

        public void ClaimReward()
        {
            // Reads the backing fields directly; Awake has loaded them.
            if (_currentEnemy < GetQuestTarget())
            {
                return;
            }
            GameUnit.Instance.AddStar(GetRewardOfCurrentMission());
            OnClaimedReward(_currentMission);
            // Surplus kills carry over: 130 kills against a target of 100 leave 30 for the next
            // mission. The target is read before the mission number is raised.
            _currentEnemy = _currentEnemy - GetQuestTarget();
            _currentMission++;
            Save();
        }

        public void AddEnemyKilledByPlayer(int numberOfEnemy)
        {
            // Saved on every call, not only on quit.
            _currentEnemy += numberOfEnemy;
            Save();
        }

        public void Save()
        {
            // A mission number below 1 is stored as 1.
            if (_currentMission <= 0)
            {
                _currentMission = 1;
            }
            SaveGame.Save<int>("EndlessCurrentMission", _currentMission);
            SaveGame.Save<int>("EndlessCurrentEnemyNumber", _currentEnemy);
        }

        private void OnApplicationQuit()
        {
            Save();
        }
    }
}
