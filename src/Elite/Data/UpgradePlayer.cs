/*
 * Manages one upgrade track as a rank/subRank pair saved with SaveGame under a key for its kind.
 * The constructor loads or seeds that record, then copies the kind's 30 star and 30 gem costs from
 * its sheet into upgradeInfo. Upgrade advances the pair, raises RankChanged when the rank goes up,
 * counts an achievement and saves. The cost getters turn the saved record into a level from 0 to
 * 30 and use it to index the cost tables, returning -1 at level 30.
 */
using UnityEngine;
using BayatGames.SaveGamePro;
using System;
using Sirenix.OdinInspector;
namespace Elite.Data
{
    [Serializable]
    public class UpgradePlayer
    {

        /// <summary>
        /// Private, so outside code must use the kind constructor, which sets the upgradeKey that
        /// Save and Reset write to.
        /// </summary>
        private UpgradePlayer() { }



        public static event Action<int> UpgradePlayerSuccess = (int a) => { };
        public static event Action<UpgradeKind, int> RankChanged = (UpgradeKind a, int b) => { };

        protected const int MAX_RANK = 5;
        /// <summary>
        /// subRank runs from 0 to MAX_SUBRANK, which gives six steps per rank; this is why the
        /// level math uses 6.
        /// </summary>
        protected const int MAX_SUBRANK = 5;
        protected const int NUMBER_OF_POWERUP = 5;
        [TableList]
        public UpgradePlayerIndex upgradePlayerIndex;
        UpgradeInfo upgradeInfo;

        /// <summary>
        /// These three arrays are indexed by (int)kind, so their order must follow UpgradeKind's
        /// numeric order.
        /// </summary>
        string[] defaultName = { UpgradeKind.BulletDamage.ToString(), UpgradeKind.Fuel.ToString(), UpgradeKind.Item.ToString(), UpgradeKind.Wingman.ToString(), UpgradeKind.Skill.ToString() };
        string[] upgradeKeys = { "UpgradeBulletDamage", "UpgradeFuel", "UpgradeItem", "UpgradeWingman", "UpgradeSkill" };
        string[] defaultDescription = { "BulletDamage", "Fuel", "Item", "Wingman", "Skill" };
        string upgradeKey = string.Empty;
        public UpgradePlayer(UpgradeKind kind)
        {


            CreateUpgradeInfo(kind);
        }

        void CreateUpgradeInfo(UpgradeKind kind)
        {
            this.upgradeKey = upgradeKeys[(int)kind];
            // First run for this kind: seeds a record at rank 0, subRank 0 with the default name
            // and description.
            if (!SaveGame.Exists(upgradeKeys[(int)kind]))
            {
                UpgradePlayerIndex data = new UpgradePlayerIndex(defaultName[(int)kind], kind, 0, 0, defaultDescription[(int)kind]);
                SaveGame.Save<UpgradePlayerIndex>(upgradeKeys[(int)kind], data);
            }
            this.upgradePlayerIndex = new UpgradePlayerIndex();
            this.upgradePlayerIndex = SaveGame.Load<UpgradePlayerIndex>(upgradeKeys[(int)kind]);
            this.upgradeInfo = new UpgradeInfo();
            // Fills upgradeInfo from the kind's sheet. A kind not matched by the switch leaves all
            // 60 costs at zero.
            GetUpgradeInfo(kind);
        }

        /// <summary>
        /// Rebuilds the record from storage, seeding it if needed, when upgradePlayerIndex is null.
        /// </summary>
        void CheckNullUpgradePlayer(UpgradeKind kind)
        {
            if (upgradePlayerIndex == null)
            {
                CreateUpgradeInfo(kind);
            }
        }

        public UpgradePlayerIndex GetUpgrade()
        {
            return upgradePlayerIndex;
        }



        public void Upgrade()
        {
            // Returns early at rank 5 subRank 0 (level 30, the top) or beyond.
            if (this.upgradePlayerIndex.rank >= 5)
            {
                return;
            }
            upgradePlayerIndex.subRank++;

            // Example: rank 1, subRank 5 (level 11) steps to subRank 6, which wraps to rank 2,
            // subRank 0 (level 12), and RankChanged reports rank 2.
            if (upgradePlayerIndex.subRank > MAX_SUBRANK)
            {
                upgradePlayerIndex.subRank = 0;
                upgradePlayerIndex.rank += 1;
                RankChanged(upgradePlayerIndex.kind, upgradePlayerIndex.rank);
            }
            // Every step that passes the early return is counted, including steps that change
            // rank.
            PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(AchievementType.TotalUpgradeTimes, 1);
            Save();


        }

        [Button]
        public void Reset()
        {
            // Returns the track to level 0 and saves at once; no RankChanged event is raised.
            upgradePlayerIndex.subRank = 0;
            upgradePlayerIndex.rank = 0;

            SaveGame.Save(upgradeKey, upgradePlayerIndex);
        }
        [Button]
        public void Save()
        {
            SaveGame.Save(upgradeKey, upgradePlayerIndex);
        }

        /// <summary>
        /// Reads the saved record, not any instance's in-memory one, so a level change shows here
        /// only after Save. The key "Upgrade" plus the kind name matches that kind's upgradeKeys
        /// entry. A missing key gives level 0.
        /// </summary>
        public static int GetLevelOfUpgrade(UpgradeKind kind)
        {
            int level = 0;
            int stepsPerRank = 6;
            UpgradePlayerIndex saved = new UpgradePlayerIndex();
            string key = string.Format("Upgrade{0}", kind.ToString());
            if (SaveGame.Exists(key))
            {
                saved = SaveGame.Load<UpgradePlayerIndex>(key);

            }
            else
            {
                return 0;
            }
            // Example: rank 2, subRank 3 gives 2 * 6 + 3 = 15, and rank 5, subRank 0 gives 30, the
            // top.
            level = saved.rank * stepsPerRank + saved.subRank;
            return level;
        }

        public int GetStarToUpgrade()
        {
            int level = GetLevelOfUpgrade(upgradePlayerIndex.kind);
            // Level 30 has no slot in the 30-entry tables, so -1 means there is no further cost.
            if (level >= 30)
            {
                return -1;
            }
            return upgradeInfo.star[level];
        }

        public int GetGemToUpgrade()
        {
            int level = GetLevelOfUpgrade(upgradePlayerIndex.kind);
            if (level >= 30)
            {
                return -1;
            }
            return upgradeInfo.Gem[level];
        }







        /// <summary>
        /// Jumps straight to level 30 and saves, with no RankChanged event and no achievement
        /// count.
        /// </summary>
        public void UpgradeFull()
        {
            upgradePlayerIndex.rank = 5;
            upgradePlayerIndex.subRank = 0;
            Save();
        }

        void GetUpgradeInfo(UpgradeKind kind)
        {
            switch (kind)
            {
                case UpgradeKind.BulletDamage:
                    GetBulletDamageInfo();
                    break;
                case UpgradeKind.Fuel:
                    GetFuelInfo();
                    break;
                case UpgradeKind.Item:
                    GetItemInfo();
                    break;
                case UpgradeKind.Wingman:
                    GetWingmanInfo();
                    break;
                case UpgradeKind.Skill:
                    GetSkillInfo();
                    break;
            }
        }

        void GetBulletDamageInfo()
        {
            // Index i is the level: star[i] and Gem[i] are the costs the getters above read back
            // at that level.
            for (int i = 0; i < 30; i++)
            {
                upgradeInfo.star[i] = UpgradeBulletDamageSheet.Get(i).star;
                upgradeInfo.Gem[i] = UpgradeBulletDamageSheet.Get(i).Gem;
            }
        }
        void GetFuelInfo()
        {
            for (int i = 0; i < 30; i++)
            {
                upgradeInfo.star[i] = UpgradeFuelSheet.Get(i).star;
                upgradeInfo.Gem[i] = UpgradeFuelSheet.Get(i).gem;
            }
        }
        void GetItemInfo()
        {
            for (int i = 0; i < 30; i++)
            {
                upgradeInfo.star[i] = UpgradeItemSheet.Get(i).star;
                upgradeInfo.Gem[i] = UpgradeItemSheet.Get(i).gem;
            }
        }
        void GetWingmanInfo()
        {
            for (int i = 0; i < 30; i++)
            {
                upgradeInfo.star[i] = UpgradeWingManSheet.Get(i).star;
                upgradeInfo.Gem[i] = UpgradeWingManSheet.Get(i).gem;
            }
        }
        void GetSkillInfo()
        {
            for (int i = 0; i < 30; i++)
            {
                upgradeInfo.star[i] = UpgradeSkillSheet.Get(i).star;
                upgradeInfo.Gem[i] = UpgradeSkillSheet.Get(i).gem;
            }
        }
    }

    [Serializable]
    public class UpgradePlayerIndex
    {
        public string name;
        public UpgradeKind kind;
        public int rank;
        public int subRank;
        public string description;

        public UpgradePlayerIndex()
        {

        }

        public UpgradePlayerIndex(string name, UpgradeKind kind, int rank, int subRank, string des)
        {
            this.name = name;
            this.kind = kind;
            this.rank = rank;
            this.subRank = subRank;
            this.description = des;
        }

    }

    [Serializable]
    public class UpgradeInfo
    {
        /// <summary>
        /// 30 slots cover levels 0 to 29; level 30 never indexes them.
        /// </summary>
        public int[] star = new int[30];
        public int[] Gem = new int[30];
    }


}
