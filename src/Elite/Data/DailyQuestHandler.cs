/*
 * Tracks eight daily quests and a completed-mission count, each saved with SaveGame under its own
 * key. A DailyQuestType value cast to int is the index into the keys, the default arrays and
 * dailyQuestImps alike. On a first run Awake seeds default records; it then loads them all, and a
 * coroutine replaces name, description and target from DailyQuestSheet. Progress and flags change
 * in memory through PlusQuest, OpenQuest and ClaimQuest. They are saved by SaveAll on pause or
 * quit, or by ResetQuests. Rewards come from DailyQuestSheet and are paid through GameUnit.
 */
using UnityEngine;
using System;
using BayatGames.SaveGamePro;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace Elite.Data
{
    public class DailyQuestHandler : PersistentSingleton<DailyQuestHandler>
    {
        /// <summary>
        /// All three events start with an empty delegate, so they can be raised without a null
        /// check.
        /// </summary>
        public static event Action<int> NumberOfMissionCompleteChanged = delegate { };
        public static event Action<DailyQuestType, int, int> DailyQuestClaimed = delegate { };
        public static event Action DailyquestCompleted = delegate { };
        private const string NUMBER_MISSION_COMPLETE_KEY = "numberOfMissionComplete";
        public DailyQuestImp[] dailyQuestImps;
        private int numberOfQuest;
        public int NumberOfMissionComplete { get; private set; }

        string[] keys = new string[]
        {
        "DailyQuestBooters",
        "DailyQuestDestroyBosses",
        "DailyQuestDestroyEnemies",
        "DailyQuestMissionsComplete",
        "DailyQuestSkills",
        "DailyQuestNormalIsEasy",
        "DailyQuestHardIsHandle",
        "DailyQuestCrazyIsPossible",
        };

        string[] defaultName = new string[]
        {
        "Booters",
        "Destroy bosses",
        "Destroy enemies",
        "Missions complete",
        "Skills",
        "Normal is easy",
        "Hard is handle",
        "Crazy is possible"
        };

        string[] defaultDescription = new string[]
        {
        "Select any booter <color=#DA9821FF>20</color> times",
        "Destroy <color=#DA9821FF>7</color> bosses",
        "Destroy <color=#DA9821FF>1000</color> enemies",
        "Completes <color=#DA9821FF>5</color> levels with <color=#DA9821FF>3</color> medals",
        "Use skills <color=#DA9821FF>15</color> times",
        "Pass <color=#DA9821FF>5</color> level normal",
        "Pass <color=#DA9821FF>5</color> level hard",
        "Pass <color=#DA9821FF>5</color> level crazy"
        };

        /// <summary>
        /// Targets for the records seeded on a first run. CheckData later overwrites every loaded
        /// target from DailyQuestSheet.
        /// </summary>
        int[] defaultQuestTarget = new int[]
        {
        10,
        3,
        500,
        3,
        10,
        3,
        3,
        3
        };

        protected override void Awake()
        {
            base.Awake();
            numberOfQuest = keys.Length;
            // First run: writes a default record for each quest and a count of 0, so the loads
            // below find values.
            if (!SaveGame.Exists(keys[0]))
            {

                for (int i = 0; i < numberOfQuest; i++)
                {
                    DailyQuestImp info = new DailyQuestImp(defaultName[i], defaultDescription[i], 0, defaultQuestTarget[i], false, false);
                    SaveGame.Save<DailyQuestImp>(keys[i], info);
                }
                SaveGame.Save<int>(NUMBER_MISSION_COMPLETE_KEY, 0);
            }
            dailyQuestImps = new DailyQuestImp[numberOfQuest];
            NumberOfMissionComplete = SaveGame.Load<int>(NUMBER_MISSION_COMPLETE_KEY);
            for (int i = 0; i < numberOfQuest; i++)
            {
                dailyQuestImps[i] = new DailyQuestImp();
                dailyQuestImps[i] = SaveGame.Load<DailyQuestImp>(keys[i]);
            }
            // The sheet values are applied at the end of the current frame, after loading, so they
            // override the saved name, description and target.
            StartCoroutine(CheckData());
            // Checks for claimable quests when a scene whose name contains "Menu" becomes active.
            SceneManager.activeSceneChanged += CheckClaimableOnMenuScene;
        }

        bool CheckNullDailyQuest(int index)
        {
            // Returns false for an index outside 0..7. A missing entry is reloaded from its save
            // key before use.
            if (index < 0 || index >= numberOfQuest)
                return false;
            if (dailyQuestImps[index] == null)
            {
                dailyQuestImps[index] = new DailyQuestImp();
                dailyQuestImps[index] = SaveGame.Load<DailyQuestImp>(keys[index]);
            }
            return true;
        }

        IEnumerator CheckData()
        {
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < numberOfQuest; i++)
            {
                dailyQuestImps[i].name = DailyQuestSheet.Get(i).name;
                dailyQuestImps[i].description = DailyQuestSheet.Get(i).description;
                dailyQuestImps[i].target = DailyQuestSheet.Get(i).questTarget;
            }
        }

        void CheckClaimableOnMenuScene(Scene previousScene, Scene newScene)
        {
            if (newScene.name.Contains("Menu"))
            {
                if (CheckCanClaim())
                {
                    DailyquestCompleted();
                }
            }
        }

        public void ResetQuests()
        {
            for (int i = 0; i < numberOfQuest; i++)
            {
                if (!CheckNullDailyQuest(i))
                    return;
                // Clears every quest's state and saves it at once, then saves a count of 0.
                dailyQuestImps[i].isClaim = false;
                dailyQuestImps[i].isOpen = false;
                dailyQuestImps[i].process = 0;
                SaveGame.Save<DailyQuestImp>(keys[i], dailyQuestImps[i]);
            }
            NumberOfMissionComplete = 0;
            SaveGame.Save<int>(NUMBER_MISSION_COMPLETE_KEY, NumberOfMissionComplete);
        }

        public void PlusQuest(int amount, DailyQuestType kind)
        {
            if (!CheckNullDailyQuest((int)kind))
                return;
            // Progress adds up with no cap and is saved only by SaveAll or ResetQuests.
            dailyQuestImps[(int)kind].process += amount;
        }

        public void OpenQuest(DailyQuestType kind)
        {
            if (!CheckNullDailyQuest((int)kind))
            {
                return;
            }
            dailyQuestImps[(int)kind].isOpen = true;
        }

        public void ClaimQuest(DailyQuestType kind)
        {
            // A quest that is already claimed pays nothing again.
            if (dailyQuestImps[(int)kind].isClaim)
                return;

            // The sheet's gem reward picks the currency. At 0, starReward is paid in stars; any
            // other value is paid in gems. Both cases are logged through FirebaseLogger.
            if (DailyQuestSheet.Get((int)kind).gemReward == 0)
            {
                GameUnit.Instance.AddStar(DailyQuestSheet.Get((int)kind).starReward);
                FirebaseLogger.LogCoinChange("Star", DailyQuestSheet.Get((int)kind).starReward, GameUnit.Instance.StarNumber, "COIN_CHANGE_TYPE_CLAIM_DAILY_QUEST");
            }
            else
            {
                GameUnit.Instance.AddGem(DailyQuestSheet.Get((int)kind).gemReward);
                FirebaseLogger.LogCoinChange("Gem", DailyQuestSheet.Get((int)kind).gemReward, GameUnit.Instance.GemNumber, "COIN_CHANGE_TYPE_CLAIM_DAILY_QUEST");
            }
            dailyQuestImps[(int)kind].isClaim = true;
            // Raised after the claimed flag is set, with both reward values from the sheet.
            DailyQuestClaimed(kind, DailyQuestSheet.Get((int)kind).starReward, DailyQuestSheet.Get((int)kind).gemReward);
        }

        public bool CheckCanClaim()
        {
            bool result = false;
            for (int i = 0; i < dailyQuestImps.Length; i++)
            {
                if (dailyQuestImps[i] == null)
                {
                    dailyQuestImps[i] = new DailyQuestImp();
                    dailyQuestImps[i] = SaveGame.Load<DailyQuestImp>(keys[i]);
                }
                // A quest is claimable when it is open, not yet claimed, and its progress is at or
                // past its target, for example process 12 against target 10. The first match ends
                // the search.
                if (dailyQuestImps[i].process >= dailyQuestImps[i].target && dailyQuestImps[i].isOpen && !dailyQuestImps[i].isClaim)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public void ChangeNumberOfMissionComplete(int amount)
        {
            // Replaces the count rather than adding to it. The value is saved later by SaveAll.
            NumberOfMissionComplete = amount;
            NumberOfMissionCompleteChanged(amount);
        }

        public bool CheckNoQuest()
        {
            for (int i = 0; i < numberOfQuest; i++)
            {
                // Returns true only when no quest is open.
                if (dailyQuestImps[i].isOpen)
                {
                    return false;
                }
            }
            return true;
        }

        public int GetRewardDailyQuest(DailyQuestType kind)
        {
            int reward = 0;
            // Follows ClaimQuest's currency rule: returns the gem reward when it is nonzero,
            // otherwise the star reward.
            if (DailyQuestSheet.Get((int)kind).gemReward == 0)
            {
                reward = DailyQuestSheet.Get((int)kind).starReward;
            }
            else
            {
                reward = DailyQuestSheet.Get((int)kind).gemReward;
            }
            return reward;
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SaveAll();
            }
        }

        void OnApplicationQuit()
        {
            SaveAll();
        }

        void SaveAll()
        {
            for (int i = 0; i < numberOfQuest; i++)
            {
                if (!CheckNullDailyQuest(i))
                    return;
                SaveGame.Save<DailyQuestImp>(keys[i], dailyQuestImps[i]);
            }
            SaveGame.Save<int>(NUMBER_MISSION_COMPLETE_KEY, NumberOfMissionComplete);
        }
    }

    /// <summary>
    /// Saved state of one quest. process counts toward target; CheckCanClaim also requires isOpen
    /// set and isClaim clear.
    /// </summary>
    public class DailyQuestImp
    {
        public string name;
        public string description;
        public int process;
        public int target;
        public bool isOpen;
        public bool isClaim;

        public DailyQuestImp(string name, string description, int process, int target, bool isOpen, bool isClaim)
        {
            this.name = name;
            this.description = description;
            this.process = process;
            this.target = target;
            this.isOpen = isOpen;
            this.isClaim = isClaim;
        }
        public DailyQuestImp()
        {

        }
    }
}
