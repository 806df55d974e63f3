/*
 * Keeps six achievement records in a persistent singleton and saves each under its own SaveGame
 * key. Awake writes defaults on first run and loads every record. One frame later it syncs the
 * medal count from GameUnit and copies targets and rewards from AchievementSheet. PlusAchievement
 * adds progress and ClaimAchivement pays stars or gems and raises the level; both raise static
 * events. A record can be claimed once its progress reaches start + level × step. Records are
 * saved on pause and on quit.
 */
using Elite.Data;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using BayatGames.SaveGamePro;
using DG.Tweening;
using System;

namespace Elite.Data
{
    public class AchievementHandler : PersistentSingleton<AchievementHandler>
    {
        /// <summary>
        /// Must match the length of keys and of every default array. Records are indexed by the
        /// integer value of AchievementType.
        /// </summary>
        private const int numberOfAchievementKind = 6;

        private string[] keys = { "TotalCollectedMedalsAchievement", "DestroyEnemiesAchievement", "DestroyBossesAchievement", "TotalUpgradeTimesAchievement", "TotalPlayedTimesAchievement", "ActiveSkillsAchievement" };

        private string[] defaultName = { "Total collected medals", "Destroy enemies", "Destroy bosses", "Total upgrade times", "Total played times", "Active skills" };
        private int[] defaultStartNumberMission = { 10, 1000, 5, 10, 10, 20 };
        private int[] defaultAmountNextMission = { 10, 1000, 5, 10, 10, 20 };
        /// <summary>
        /// In the reward arrays below, -1 marks the field that is not used. For example, record 0
        /// has rewardStar -1 and reward 10, so it pays gems.
        /// </summary>
        private int[] defaultMaxOfMission = { 180, 0, 0, 300, 0, 0 };
        private int[] defaultRewardStar = { -1, 150, 250, -1, 50, 100 };
        private int[] defaultReward = { 10, -1, -1, 15, -1, -1 };
        private int[] defaultAmountReward = { 15, 0, 0, 20, 0, 0 };
        public AchievementImp[] achievements;

        protected override void Awake()
        {
            base.Awake();
            // Only the first key is checked, so defaults are written only when that key is
            // missing.
            if (!SaveGame.Exists(keys[0]))
            {
                CreateDefault();
            }
            achievements = new AchievementImp[AchievementHandler.numberOfAchievementKind];
            for (int i = 0; i < AchievementHandler.numberOfAchievementKind; i++)
            {
                achievements[i] = new AchievementImp();
                // The loaded record replaces the empty one created on the line above.
                achievements[i] = SaveGame.Load<AchievementImp>(keys[i]);
            }
            // Until the coroutine runs, records hold their saved or default targets and rewards.
            StartCoroutine(CoroutineReAssignMedal());
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }
        private void CheckNullAchieveMent(int index)
        {
            // An out-of-range index or an unloaded array returns with no change. Only a null slot
            // is reloaded from its key.
            if (index < 0 || index >= numberOfAchievementKind)
            {
                return;
            }
            if (achievements == null)
            {
                return;
            }
            if (achievements[index] == null)
            {
                achievements[index] = new AchievementImp();
                achievements[index] = SaveGame.Load<AchievementImp>(keys[index]);
            }
        }
        private IEnumerator CoroutineReAssignMedal()
        {
            yield return new WaitForEndOfFrame();
            // Record 0 counts collected medals, so its progress is set to GameUnit's medal count.
            if (achievements[0].numberCurrentOfAchievement != PersistentSingleton<GameUnit>.Instance.MedalNumber)
            {
                achievements[0].numberCurrentOfAchievement = PersistentSingleton<GameUnit>.Instance.MedalNumber;
            }
            // Sheet values replace the saved name, targets and rewards on every launch, so sheet
            // edits reach existing saves. Level and the plus counter always come from the save,
            // and so does progress for every record but record 0.
            for (int i = 0; i < numberOfAchievementKind; i++)
            {
                achievements[i].name = AchievementSheet.Get(i).nameOfAchievement;
                achievements[i].startNumberOfMissionToAchieve = AchievementSheet.Get(i).startNumberOfMissionToAchieve;
                achievements[i].amountOfNextMission = AchievementSheet.Get(i).amountOfNextAchievement;
                achievements[i].maxNumberOfMission = AchievementSheet.Get(i).maxOfNumberMission;
                achievements[i].rewardStar = AchievementSheet.Get(i).rewardStar;
                achievements[i].reward = AchievementSheet.Get(i).reward;
                achievements[i].amountOfNextReward = AchievementSheet.Get(i).amountOfNextReward;
            }        
        }
        void OnActiveSceneChanged(Scene previousScene, Scene newScene)
        {
            // On entering a Loading scene, all tweens are killed and a garbage collection is
            // forced.
            if (newScene.name.Contains("Loading"))
            {
                DOTween.KillAll(false);
                GC.Collect();
            }
            // On entering a Menu scene, AchievementComplete is raised again if any record can be
            // claimed.
            if (newScene.name.Contains("Menu") && CheckCanClaim())
            {
                if(AchievementComplete != null)
                {
                    AchievementComplete();
                }                
            }
        }
        
        void CreateDefault()
        {
            for (int j = 0; j < numberOfAchievementKind; j++)
            {
                // Level, progress and the plus counter all start at 0.
                AchievementImp achievementImp = new AchievementImp(defaultName[j], defaultStartNumberMission[j], defaultAmountNextMission[j], 0, defaultMaxOfMission[j], defaultRewardStar[j], defaultReward[j], defaultAmountReward[j], 0, 0);
                SaveGame.Save<AchievementImp>(keys[j], achievementImp);
            }

        }


        /// <summary>
        /// Starts with an empty handler, so raising the event with no subscribers does nothing.
        /// </summary>
        public static event System.Action AchievementComplete = () => { };

        public void PlusAchievement(AchievementType kind, int amount)
        {            
            CheckNullAchieveMent((int)kind);
            // Adds the amount to progress and counts the call in flagOfPlusingAchievement, which
            // ClaimAchivement sets back to 0.
            achievements[(int)kind].numberCurrentOfAchievement += amount;
            achievements[(int)kind].flagOfPlusingAchievement++;
            // The event is raised when any record can be claimed, not only the one just changed.
            if(CheckCanClaim())
            {
                if(AchievementComplete != null)
                {
                    AchievementComplete();
                }               
            }
        }

        public static event System.Action AchievementClaim = () => { };
        public void ClaimAchivement(AchievementType kind)
        {
            CheckNullAchieveMent((int)kind);
            // The reward is computed from the level before it is raised below.
            int amount = GetNumberOfReward(kind);
            // The currency depends only on rewardStar: zero or more pays stars, a negative value
            // pays gems.
            if (achievements[(int)kind].rewardStar >= 0)
            {
                PersistentSingleton<GameUnit>.Instance.AddStar(amount);
            }
            else
            {
                PersistentSingleton<GameUnit>.Instance.AddGem(amount);
            }
            // A higher level raises the next target by amountOfNextMission.
            achievements[(int)kind].level++;
            achievements[(int)kind].flagOfPlusingAchievement = 0;
            
            bool stars = achievements[(int)kind].rewardStar >= 0;
            // Logs the currency, the amount and the new balance after the payment.
            FirebaseLogger.LogCoinChange(stars ? "Star" : "Gem", amount, stars ? PersistentSingleton<GameUnit>.Instance.StarNumber : PersistentSingleton<GameUnit>.Instance.GemNumber, "COIN_CHANGE_CLAIM_ACHIEVEMENT");
            if (AchievementClaim != null)
            {
                AchievementClaim();
            }
        }
        public bool CheckCanClaim()
        {
            bool canClaim = false;
            for (int i = 0; i < achievements.Length; i++)
            {
                // Example with record 1's defaults: start 1000, step 1000 and level 2 give a
                // target of 3000, so progress of 3000 or more can be claimed.
                int target = achievements[i].startNumberOfMissionToAchieve + achievements[i].level * achievements[i].amountOfNextMission;
                if (achievements[i].numberCurrentOfAchievement >= target)
                {
                    canClaim = true;
                    break;
                }
            }
            return canClaim;
        }

        public int GetNumberOfMission(AchievementType kind)
        {
            int sum = 0;
            sum = achievements[(int)kind].startNumberOfMissionToAchieve + achievements[(int)kind].level * achievements[(int)kind].amountOfNextMission;
            return sum;
        }
        /// <summary>
        /// Uses reward as the base when it is zero or more, otherwise rewardStar. Example with
        /// record 3's defaults: base 15, step 20 and level 2 give 15 + 2 × 20 = 55.
        /// </summary>
        public int GetNumberOfReward(AchievementType kind)
        {
            int sum = 0;
            int baseReward = 0;
            if (achievements[(int)kind].reward >= 0)
            {
                baseReward = achievements[(int)kind].reward;
            }
            else
            {
                baseReward = achievements[(int)kind].rewardStar;
            }
            sum = baseReward + achievements[(int)kind].level * achievements[(int)kind].amountOfNextReward;
            return sum;
        }

        private void OnApplicationPause(bool pause)
        {
            // Saves only when the app is paused, not when it resumes.
            if (pause)
            {
                SaveAll();
            }
        }

        private void OnApplicationQuit()
        {
            SaveAll();
        }

        private void SaveAll()
        {
            for (int i = 0; i < AchievementHandler.numberOfAchievementKind; i++)
            {
                // Null slots are skipped, so their keys keep their earlier saved values.
                if (achievements[i] == null)
                {
                    continue;
                }
                SaveGame.Save<AchievementImp>(keys[i], achievements[i]);
            }
        }

        /// <summary>
        /// Returns true if any record's level is above 0.
        /// </summary>
        public bool IsReachedAnyAchievement()
        {
            bool reached = false;
            for (int i = 0; i < achievements.Length; i++)
            {
                if (achievements[i].level > 0)
                {
                    reached = true;
                    break;
                }
            }
            return reached;
        }
    }
    /// <summary>
    /// A plain record stored whole under one SaveGame key. Level, progress and the plus counter are
    /// the fields the handler changes during play.
    /// </summary>
    public class AchievementImp
    {
        public string name;
        public int startNumberOfMissionToAchieve;
        public int amountOfNextMission;
        public int level;
        public int maxNumberOfMission;
        public int rewardStar;
        public int reward;
        public int amountOfNextReward;
        public int numberCurrentOfAchievement;
        public int flagOfPlusingAchievement;
        public AchievementImp()
        {

        }
        /// <summary>
        /// CreateDefault passes its arguments in this order, so changing the order changes what
        /// gets saved.
        /// </summary>
        public AchievementImp(string name, int startNumberOfMission, int amountOfNextMission, int level, int maxNumberOfMission, int rewardStar, int reward, int amountNextReward, int numberCurrentOfAchievement, int flag)
        {
            this.name = name;
            this.startNumberOfMissionToAchieve = startNumberOfMission;
            this.amountOfNextMission = amountOfNextMission;
            this.level = level;
            this.maxNumberOfMission = maxNumberOfMission;
            this.rewardStar = rewardStar;
            this.reward = reward;
            this.amountOfNextReward = amountNextReward;
            this.numberCurrentOfAchievement = numberCurrentOfAchievement;
            this.flagOfPlusingAchievement = flag;
        }
    }
}
