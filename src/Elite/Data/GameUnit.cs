/*
 * Keeps the player's medal, star and gem counts and three ticket counts in memory as a persistent
 * singleton backed by SaveGamePro keys. Awake seeds the keys with defaults on first run, loads
 * them, and replaces the medal count with the total from LevelsMap. The Add and Minus methods
 * change a count and raise a static event. A Minus call refuses when the count is smaller than the
 * amount and raises the matching Fail event instead. Gem and ticket additions are written to
 * storage at once; every other change reaches storage only through Save, which runs on each scene
 * change, on quit, and on pause while a Menu scene is active.
 */
using BayatGames.SaveGamePro;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Elite.Data
{
    public class GameUnit : PersistentSingleton<GameUnit>
    {
        public int MedalNumber { get; private set; }
        public int StarNumber { get; private set; }
        public int GemNumber { get; private set; }

        public int SpinTicketNumber { get; private set; }

        public int NormalBoxTicketNumber { get; private set; }

        public int EpicBoxTicketNumber { get; private set; }


        /// <summary>
        /// Renaming a key orphans the value saved under the old name. Only a missing KEY_MEDAL
        /// triggers InitData.
        /// </summary>
        private const string KEY_MEDAL = "Medal";
        private const string KEY_STAR = "Star";
        private const string KEY_GEM = "Gem";
        private const string KEY_SPIN_TICKET = "SpinTicket";
        private const string KEY_NORMAL_BOX_TICKET = "NormalBoxTicket";
        private const string KEY_EPIC_BOX_TICKET = "EpicBoxTicket";

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public static event Action StarUpdateSuccess = () => { };
        public static event Action MedalUpdateSuccess = () => { };
        public static event Action GemUpdateSuccess = () => { };

        public static event Action StarUpdateFail = () => { };
        public static event Action GemUpdateFail = () => { };

        public static event Action SpinTicketUpdateSuccess = () => { };
        public static event Action NormalBoxTicketUpdateSuccess = () => { };
        public static event Action EpicBoxTicketUpdateSuccess = () => { };

        public static event Action SpinTicketUpdateFail = () => { };
        public static event Action NormalBoxTicketUpdateFail = () => { };
        public static event Action EpicBoxTicketUpdateFail = () => { };

        protected override void Awake()
        {
            base.Awake();
            // A missing KEY_MEDAL marks a first run, and all six keys are then written with
            // defaults before anything is loaded.
            if (!SaveGame.Exists(KEY_MEDAL))
            {
                InitData();
            }
            MedalNumber = SaveGame.Load<int>(KEY_MEDAL);
            // The saved medal count is discarded whenever it differs from LevelsMap's total. For
            // example, a saved 12 with a map total of 15 gives 15.
            if (MedalNumber != LevelsMap.GetCurrentTotalMedal())
            {
                MedalNumber = LevelsMap.GetCurrentTotalMedal();
            }
            StarNumber = SaveGame.Load<int>(KEY_STAR);
            GemNumber = SaveGame.Load<int>(KEY_GEM);


            SpinTicketNumber = SaveGame.Load<int>(KEY_SPIN_TICKET);
            NormalBoxTicketNumber = SaveGame.Load<int>(KEY_NORMAL_BOX_TICKET);
            EpicBoxTicketNumber = SaveGame.Load<int>(KEY_EPIC_BOX_TICKET);

            // Hooks Save to every change of the active scene for the lifetime of this object.
            SceneManager.activeSceneChanged += OnSceneChange;
        }

        private void OnSceneChange(Scene previousScene, Scene newScene)
        {
            Save();
        }

        private void InitData()
        {
            SaveGame.Save<int>(KEY_MEDAL, 0);
            SaveGame.Save<int>(KEY_STAR, 0);
            SaveGame.Save<int>(KEY_GEM, 0);
            SaveGame.Save<int>(KEY_SPIN_TICKET, 0);
            // A new player starts with one normal box ticket and zero of everything else.
            SaveGame.Save<int>(KEY_NORMAL_BOX_TICKET, 1);
            SaveGame.Save<int>(KEY_EPIC_BOX_TICKET, 0);
        }

        public void Save()
        {
            SaveGame.Save<int>(KEY_MEDAL, MedalNumber);
            SaveGame.Save<int>(KEY_STAR, StarNumber);
            SaveGame.Save<int>(KEY_GEM, GemNumber);
            SaveGame.Save<int>(KEY_SPIN_TICKET, SpinTicketNumber);
            SaveGame.Save<int>(KEY_NORMAL_BOX_TICKET, NormalBoxTicketNumber);
            SaveGame.Save<int>(KEY_EPIC_BOX_TICKET, EpicBoxTicketNumber);
        }

        public void AddMedal(int amount)
        {
            MedalNumber += amount;
            MedalUpdateSuccess();
        }

        public void AddStar(int amount)
        {
            StarNumber += amount;
            StarUpdateSuccess();
        }

        /// <summary>
        /// Return True nếu trừ star thành công, False nếu ít hơn tiền
        /// </summary>
        public bool MinusStar(int amount)
        {
            // Fails without any change when the balance is short. For example, with 40 stars an
            // amount of 50 raises StarUpdateFail, while an amount of 40 leaves 0. The new balance
            // is stored only at the next Save.
            if (StarNumber < amount)
            {
                StarUpdateFail();
                return false;
            }
            StarNumber -= amount;
            StarUpdateSuccess();
            return true;
        }

        public void AddGem(int amount)
        {
            GemNumber += amount;
            // Gems are written to storage immediately, unlike stars and medals, which wait for
            // Save.
            SaveGame.Save<int>(KEY_GEM, GemNumber);
            GemUpdateSuccess();
        }

        public bool MinusGem(int amount)
        {
            if (GemNumber < amount)
            {
                GemUpdateFail();
                return false;
            }
            GemNumber -= amount;
            GemUpdateSuccess();
            return true;
        }

        // TICKET
        public void AddSpinTicket(int amount)
        {
            SpinTicketNumber += amount;
            SaveGame.Save<int>(KEY_SPIN_TICKET, SpinTicketNumber);
            SpinTicketUpdateSuccess();
        }

        /// <summary>
        /// Returns nothing, so callers can tell success from failure only through the Success and
        /// Fail events.
        /// </summary>
        public void MinusSpinTicket(int amount)
        {
            if (SpinTicketNumber < amount)
            {
                SpinTicketUpdateFail();
                return;
            }
            SpinTicketNumber -= amount;
            SpinTicketUpdateSuccess();
        }

        public void AddNormalBox(int amount)
        {
            NormalBoxTicketNumber += amount;
            SaveGame.Save<int>(KEY_NORMAL_BOX_TICKET, NormalBoxTicketNumber);
            NormalBoxTicketUpdateSuccess();
        }

        public void MinusNormalBox(int amount)
        {
            if (NormalBoxTicketNumber < amount)
            {
                NormalBoxTicketUpdateFail();
                return;
            }
            NormalBoxTicketNumber -= amount;
            NormalBoxTicketUpdateSuccess();
        }

        public void AddEpicBox(int amount)
        {
            EpicBoxTicketNumber += amount;
            SaveGame.Save<int>(KEY_EPIC_BOX_TICKET, EpicBoxTicketNumber);
            EpicBoxTicketUpdateSuccess();
        }

        public void MinusEpicBox(int amount)
        {
            if (EpicBoxTicketNumber < amount)
            {
                EpicBoxTicketUpdateFail();
                return;
            }
            EpicBoxTicketNumber -= amount;
            EpicBoxTicketUpdateSuccess();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // Pausing saves only while the active scene's name contains Menu. In any other
                // scene, the counts reach storage at the next scene change or on quit.
                if (SceneManager.GetActiveScene().name.Contains("Menu"))
                {
                    Save();
                }
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }
    }
}
