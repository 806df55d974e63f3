/*
 * Keeps the saved records of five aircraft and the chosen aircraft on one shared instance. Each
 * record is stored with SaveGame under a fixed key per aircraft index, and the choice is stored
 * under "CurrentAirCraftChosen". On a first run Awake seeds the records from AirCraftInfoSheet; on
 * later runs it only counts the unlocked aircraft. Every public getter calls
 * CreateAircraftWhenInit, which loads the records into airCraftsInfo once. Selection methods move
 * currentAirCraft, raise ChooseAirCraftSuccess only for unlocked aircraft and copy the locked
 * state into GameStatistic.isChoosingLockingAirCraft. Records are saved on each unlock and on
 * pause; the choice is saved on pause, quit and destroy.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using BayatGames.SaveGamePro;

namespace Elite.Data
{
    public class AirCraftHandler : EliteNewSingleton<AirCraftHandler>
    {
        /// <summary>
        /// Size of every per-aircraft array here. AirCraftKind values are cast to int and used as
        /// indices, so kinds 0 to 4 map to the five keys.
        /// </summary>
        public const int NUMBER_OF_AIRCRAFT = 5;

        /// <summary>
        /// Index of the selected aircraft. Awake sets it to -1, meaning the saved choice has not
        /// been read yet; GetChoosingAirCraft, OnDestroy and the quit and pause handlers test for
        /// that.
        /// </summary>
        int currentAirCraft;

        /// <summary>
        /// Cache of the loaded records. It stays null until CreateAircraftWhenInit fills it.
        /// </summary>
        AirCraftInfo[] airCraftsInfo;

        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check.
        /// </summary>
        public static event Action<AirCraftKind> UnlockAirCraftSuccess = delegate { };
        public static event Action<AirCraftKind> ChooseAirCraftSuccess = delegate { };
        /// <summary>
        /// Number of unlocked aircraft, held between 0 and NUMBER_OF_AIRCRAFT. It is rebuilt when
        /// records are counted and raised by UnlockAirCraft.
        /// </summary>
        private int _counterUnlockAirCaft;

        /// <summary>
        /// Save keys, indexed by aircraft number. Awake treats a missing first key as a first run.
        /// </summary>
        string[] keys = new string[]
        {
        "AirCraft_F38Lighting",
        "AirCraft_GrummanF4FWildcat",
        "AirCraft_GrummanF6FHellcat",
        "AirCraft_F100",
        "AirCraft_Xp55",
        };
        [SerializeField, Header("DEFAULT INDEX")] string[] defaultName = new string[]
        {
        "F38-Lighting", "Grumman F4F Wildcat", "Grumman F6F Hellcat", "F-100", "Xp-55"
        };

        /// <summary>
        /// Starting unlock flag for each index, used by Awake when it seeds a record that has no
        /// stored purchase key. Index 0 starts unlocked.
        /// </summary>
        [SerializeField] bool[] defaultState = new bool[]
        {
        true, false, false, false, false
        };

        /// <summary>
        /// Descriptions Awake writes into the seeded records, by index.
        /// </summary>
        [SerializeField]
        string[] defaultDescription = new string[]
        {
        string.Empty,string.Empty,"Have a CP gun", "Have a rocket gun","Have a laze gun"
        };

        [SerializeField]
        int[] defaultStar = new int[]
        {
        0,15000, 25000, 0, 0
        };

        [SerializeField]
        int[] defaultGem = new int[]
{
        0,250, 500, 2000, 4000,
};

        [SerializeField]
        string[] defaultPackageName = new string[]
        {
        string.Empty,string.Empty,string.Empty,string.Empty,string.Empty
        };

        [SerializeField]
        int[] defaultTimeCountSkill = new int[]
        {
        20,20,20,20,20
        };

        [SerializeField]
        float[] defaultRatioExtraDamage = new float[]
        {
        0,0.25f,0.25f,0.5f,1
        };


        [SerializeField]
        float[] defaultRatioExtraFuel = new float[]
        {
        0,0.1f,0.2f,0.2f,0.4f
        };

        protected override void Awake()
        {
            base.Awake();
            // First run: a record is written for every aircraft, so later Load calls always find
            // one.
            if (!SaveGame.Exists(keys[0]))
            {

                for (int i = 0; i < NUMBER_OF_AIRCRAFT; i++)
                {
                    // If the kind's name is already stored through ConvertPlayerPrefToSaveGame, as
                    // UnlockAirCraftByIAPRestore writes it, the record is seeded as unlocked.
                    // Otherwise defaultState decides.
                    string key = ((AirCraftKind)i).ToString();
                    if (!ConvertPlayerPrefToSaveGame.HasKey(key))
                    {
                        AirCraftInfo info = new AirCraftInfo(AirCraftInfoSheet.Get(i).nameToDisplay, defaultDescription[i], defaultState[i], AirCraftInfoSheet.Get(i).starToBuy, AirCraftInfoSheet.Get(i).gemToBuy, AirCraftInfoSheet.Get(i).packageName, AirCraftInfoSheet.Get(i).timeCoolDownSkill, AirCraftInfoSheet.Get(i).ratioDamage,AirCraftInfoSheet.Get(i).ratioFuel);
                        SaveGame.Save<AirCraftInfo>(keys[i], info);
                    }
                    else
                    {
                        AirCraftInfo info = new AirCraftInfo(AirCraftInfoSheet.Get(i).nameToDisplay, defaultDescription[i], true, AirCraftInfoSheet.Get(i).starToBuy, AirCraftInfoSheet.Get(i).gemToBuy, AirCraftInfoSheet.Get(i).packageName, AirCraftInfoSheet.Get(i).timeCoolDownSkill, AirCraftInfoSheet.Get(i).ratioDamage, AirCraftInfoSheet.Get(i).ratioFuel);
                        SaveGame.Save<AirCraftInfo>(keys[i], info);
                    }
                }
            }
            else
            {
                // The records already exist, so only the unlocked count is rebuilt. airCraftsInfo
                // is still null here, so CounterAirCaft loads each record itself.
                CounterAirCaft();
            }
            // Marks the saved choice as not read yet. The first GetChoosingAirCraft call loads it.
            currentAirCraft = -1;
        }

        public AirCraftInfo GetAirCraft(AirCraftKind kind)
        {
            CreateAircraftWhenInit();
            return airCraftsInfo[(int)kind];
        }
        void CreateAircraftWhenInit()
        {
            if (airCraftsInfo == null || airCraftsInfo.Length <= 0)
            {
                // Counts every unlocked plane, the first one included, capped at
                // NUMBER_OF_AIRCRAFT, so IsUnlockAllAircaft turns true once all five are unlocked.
                _counterUnlockAirCaft = 0;
                airCraftsInfo = new AirCraftInfo[NUMBER_OF_AIRCRAFT];
                for (int i = 0; i < NUMBER_OF_AIRCRAFT; i++)
                {
                    // The blank object is replaced at once by the loaded record.
                    airCraftsInfo[i] = new AirCraftInfo();
                    airCraftsInfo[i] = SaveGame.Load<AirCraftInfo>(keys[i]);
                    if (airCraftsInfo[i].isUnlocked)
                    {
                        _counterUnlockAirCaft++;
                        if (_counterUnlockAirCaft > NUMBER_OF_AIRCRAFT)
                        {
                            _counterUnlockAirCaft = NUMBER_OF_AIRCRAFT;
                        }
                    }
                }
            }
        }

        public AirCraftInfo[] GetAllAirCraft()
        {
            CreateAircraftWhenInit();
            return airCraftsInfo;
        }

        public AirCraftKind GetChoosingAirCraft()
        {
            CreateAircraftWhenInit();
            // Saves index 0 as the choice on first use, so the Load below has a value.
            if (!SaveGame.Exists("CurrentAirCraftChosen"))
            {
                SaveGame.Save<int>("CurrentAirCraftChosen", 0);
            }
            // Reloads only when no valid choice is in memory, such as -1 after Awake. A saved
            // value of 7 is then reset to 0.
            if (currentAirCraft < 0 || currentAirCraft >= Enum.GetNames(typeof(AirCraftKind)).Length)
            {
                currentAirCraft = SaveGame.Load<int>("CurrentAirCraftChosen");
                if (currentAirCraft < 0 || currentAirCraft >= NUMBER_OF_AIRCRAFT)
                {
                    currentAirCraft = 0;
                }
            }
            // A locked aircraft may be selected. The flag tells other code that the current pick
            // is locked.
            if (!airCraftsInfo[currentAirCraft].isUnlocked)
            {
                GameStatistic.Instance.isChoosingLockingAirCraft = true;
            }
            else
            {
                GameStatistic.Instance.isChoosingLockingAirCraft = false;
            }
            return (AirCraftKind)currentAirCraft;
        }

        public static AirCraftKind GetChoosingAirCraftOnGamePlay()
        {
            // Reads the saved choice without needing the instance. It returns F38Lighting when
            // nothing is saved, and index 0 when the saved value is outside the AirCraftKind
            // range.
            if (!SaveGame.Exists("CurrentAirCraftChosen"))
            {
                return AirCraftKind.F38Lighting;
            }
            int currentAirCraft = SaveGame.Load<int>("CurrentAirCraftChosen");
            if (currentAirCraft < 0 || currentAirCraft >= Enum.GetNames(typeof(AirCraftKind)).Length)
            {
                currentAirCraft = 0;
            }
            return (AirCraftKind)currentAirCraft;
        }

        public void UnlockAirCraft(AirCraftKind kind)
        {
            // Loads (and counts) the records first, then counts the plane only if it was locked.
            CreateAircraftWhenInit();
            if (!airCraftsInfo[(int)kind].isUnlocked)
                _counterUnlockAirCaft++;
            if (_counterUnlockAirCaft >= NUMBER_OF_AIRCRAFT)
            {
                _counterUnlockAirCaft = NUMBER_OF_AIRCRAFT;
            }
            airCraftsInfo[(int)kind].isUnlocked = true;
            // UnlockAirCraftSuccess fires after the flag is set. ChooseAirCraft runs next, so it
            // sees the aircraft as unlocked and raises ChooseAirCraftSuccess before the record is
            // saved.
            UnlockAirCraftSuccess(kind);
            ChooseAirCraft(kind);
            SaveGame.Save<AirCraftInfo>(keys[(int)kind], airCraftsInfo[(int)kind]);
        }

        public static void UnlockAirCraftByIAPRestore(AirCraftKind kind)
        {
            // Only records the purchase under the kind's name. Awake reads that key when it seeds
            // the records on a first run.
            ConvertPlayerPrefToSaveGame.SetInt(kind.ToString(), 1);
        }

        public int GetNumberOfAirCraft()
        {
            return NUMBER_OF_AIRCRAFT;
        }

        public void ChooseAirCraft(AirCraftKind kind)
        {
            CreateAircraftWhenInit();
            int index = (int)kind;
            // An out-of-range index resets the selection to 0 and returns. No event is raised and
            // the locked flag is left unchanged.
            if (index >= NUMBER_OF_AIRCRAFT || index < 0)
            {
                currentAirCraft = 0;
                return;
            }
            currentAirCraft = index;
            if (airCraftsInfo[currentAirCraft].isUnlocked)
            {
                ChooseAirCraftSuccess(kind);
                GameStatistic.Instance.isChoosingLockingAirCraft = false;
            }
            else
            {
                GameStatistic.Instance.isChoosingLockingAirCraft = true;
            }
        }

        public void NextAirCraft()
        {
            CreateAircraftWhenInit();
            // Stops at the last aircraft instead of wrapping: from 4 it stays at 4. From -1,
            // before the choice is read, it moves to 0.
            if (currentAirCraft < NUMBER_OF_AIRCRAFT - 1)
            {
                currentAirCraft++;
            }
            else
            {
                currentAirCraft = NUMBER_OF_AIRCRAFT - 1;
            }
            if (airCraftsInfo[currentAirCraft].isUnlocked)
            {
                ChooseAirCraftSuccess((AirCraftKind)currentAirCraft);
                GameStatistic.Instance.isChoosingLockingAirCraft = false;
            }
            else
            {
                GameStatistic.Instance.isChoosingLockingAirCraft = true;
            }
        }

        public void PreAirCraft()
        {
            CreateAircraftWhenInit();
            // Stops at 0 instead of wrapping; -1 also becomes 0.
            if (currentAirCraft > 0)
            {
                currentAirCraft--;
            }
            else
            {
                currentAirCraft = 0;
            }
            if (airCraftsInfo[currentAirCraft].isUnlocked)
            {
                ChooseAirCraftSuccess((AirCraftKind)currentAirCraft);
                GameStatistic.Instance.isChoosingLockingAirCraft = false;
            }
            else
            {
                GameStatistic.Instance.isChoosingLockingAirCraft = true;
            }
        }

        public bool IsUnlockAllAircaft()
        {
            Debug.Log("IsUnlockAllAircaft " + _counterUnlockAirCaft);
            // True once the unlocked count reaches NUMBER_OF_AIRCRAFT.
            if (_counterUnlockAirCaft >= NUMBER_OF_AIRCRAFT)
            {
                return true;
            }
            return false;
        }
        void CounterAirCaft()
        {
            _counterUnlockAirCaft = 0;
            if (airCraftsInfo == null || airCraftsInfo.Length <= 0)
            {
                // Reads each saved record directly and skips any key that loads as null.
                for (int i = 0; i < NUMBER_OF_AIRCRAFT; i++)
                {
                    AirCraftInfo temp = SaveGame.Load<AirCraftInfo>(keys[i]);
                    if (temp == null)
                        continue;
                    if (temp.isUnlocked)
                    {
                        _counterUnlockAirCaft++;
                        if (_counterUnlockAirCaft > NUMBER_OF_AIRCRAFT)
                        {
                            _counterUnlockAirCaft = NUMBER_OF_AIRCRAFT;
                        }
                    }
                }
            }
        }

        void OnDestroy()
        {
            // Never read this session: the saved choice stands.
            if (currentAirCraft < 0)
                return;
            // Clamps an index outside the enum range to 0 before saving.
            if (currentAirCraft >= Enum.GetNames(typeof(AirCraftKind)).Length)
            {
                currentAirCraft = 0;
            }
            SaveGame.Save<int>("CurrentAirCraftChosen", currentAirCraft);
        }
        public AirCraftKind GetAirCraftUnlockedToShowInMap()
        {
            CreateAircraftWhenInit();
            AirCraftKind result = AirCraftKind.F38Lighting;
            // Called for its side effects: it makes currentAirCraft a valid index and refreshes
            // the locked flag.
            GetChoosingAirCraft();
            if (currentAirCraft >= 0)
            {
                result = (AirCraftKind)currentAirCraft;
                // A locked pick is replaced by the highest-index unlocked aircraft. With 3 chosen
                // and only 0 and 1 unlocked, the result is 1. If no aircraft is unlocked, the
                // chosen kind is returned.
                if (!airCraftsInfo[currentAirCraft].isUnlocked)
                {
                    int maxLength = airCraftsInfo.Length - 1;
                    for (int i = maxLength; i >= 0; i--)
                    {
                        if (airCraftsInfo[i].isUnlocked)
                        {
                            result = (AirCraftKind)i;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // Makes sure the cache exists before saving every record. The choice is saved only
                // if it was read this session.
                CreateAircraftWhenInit();
                for (int i = 0; i < NUMBER_OF_AIRCRAFT; i++)
                {
                    if (airCraftsInfo[i] == null)
                        continue;
                    SaveGame.Save<AirCraftInfo>(keys[i], airCraftsInfo[i]);
                }
                if (currentAirCraft >= 0)
                    SaveGame.Save<int>("CurrentAirCraftChosen", currentAirCraft);
            }
        }

        private void OnApplicationQuit()
        {
            // Nothing is saved when the records or the choice were never loaded this session.
            if (airCraftsInfo == null || airCraftsInfo.Length == 0 || currentAirCraft < 0)
                return; ;
            // A locked aircraft left selected is swapped for the highest-index unlocked one before
            // saving, by the same rule as GetAirCraftUnlockedToShowInMap.
            if (!airCraftsInfo[currentAirCraft].isUnlocked)
            {
                int maxLength = airCraftsInfo.Length - 1;
                for (int i = maxLength; i >= 0; i--)
                {
                    if (airCraftsInfo[i].isUnlocked)
                    {
                        currentAirCraft = i;
                        break;
                    }
                }
            }
            if (currentAirCraft < 0 || currentAirCraft >= Enum.GetNames(typeof(AirCraftKind)).Length)
            {
                currentAirCraft = 0;
            }
            SaveGame.Save<int>("CurrentAirCraftChosen", currentAirCraft);
        }
    }


}
