/*
 * Keeps four power-up records (name, description, price, remaining count and chosen flag) as a
 * persistent singleton. Each record is saved under its own SaveGamePro key and indexed by the
 * integer value of PowerUpKind. Awake writes default records on first run, then loads all four and
 * clears their chosen flags. A kind is toggled with ChoosePowerUp. Entering a play scene takes one
 * from every chosen kind, and entering a Menu scene clears the choices. Count changes raise
 * PowerUpNumberChanged with the signed change and save that kind at once.
 */
using BayatGames.SaveGamePro;
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Elite.Data
{
    public class PowerUpHandler : PersistentSingleton<PowerUpHandler>
    {
        /// <summary>
        /// The parallel arrays below are indexed by PowerUpKind cast to int, so each needs this
        /// many entries in the enum's order.
        /// </summary>
        private const int NUMBER_OF_KIND_POWERUP = 4;
        private PowerUpInfo[] powerUps;
        private string[] keys = { "PowerUpMagnetic", "PowerUpHP", "PowerUpDoubleStar", "PowerUpBooters"};

        private string[] defaultName = { "Magnetic", "HP", "DoubleStar", "Booters" };
        private int[] defaultStarToBuy = { 250, 1000, 250, 500 };
        private string[] defaultDescription = { "Full power of magnet", "Increasing 50% HP when start level", "Double stars gain  this stage", "Select booters to starts easier" };
        private int[] defaultRemainNumber = { 0, 0, 0, 0 };

        public static event Action<PowerUpKind, int> PowerUpNumberChanged = (PowerUpKind a, int b) => { };

        protected override void Awake()
        {
            base.Awake();
            // Only the first key is checked: if it exists, all four records are loaded as they are
            // stored.
            if (!SaveGame.Exists(keys[0]))
            {
                for(int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
                {
                    PowerUpInfo powerUp = new PowerUpInfo(defaultName[i], defaultDescription[i], defaultRemainNumber[i], defaultStarToBuy[i], false);
                    SaveGame.Save<PowerUpInfo>(keys[i], powerUp);
                }
                
            }
            powerUps = new PowerUpInfo[NUMBER_OF_KIND_POWERUP];
            for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                // The fresh instance is replaced at once by the loaded record. Its isChoosing is
                // then reset so that no choice carries over from a saved session.
                powerUps[i] = new PowerUpInfo();
                powerUps[i] = SaveGame.Load<PowerUpInfo>(keys[i]);
                powerUps[i].isChoosing = false;
            }
            SceneManager.activeSceneChanged += OnSceneChanged;

        }

        private void Start()
        {
        }

        /// <summary>
        /// Reloads a single missing record from storage. An out-of-range index or an unloaded array
        /// is left alone, so the caller's own indexing then decides what happens.
        /// </summary>
        private void CheckNullPowerUp(int index)
        {
            if(index < 0 || index >= NUMBER_OF_KIND_POWERUP)
            {
                return;
            }    
            if (powerUps == null)
            {
                return;
            }
            if(powerUps[index] == null)
            {
                powerUps[index] = new PowerUpInfo();
                powerUps[index] = SaveGame.Load<PowerUpInfo>(keys[index]);
                powerUps[index].isChoosing = false;
            }
        }
        private void OnSceneChanged(Scene previousScene, Scene newScene)
        {
            // Entering a play scene (Level*, Boss, EndLess) uses up one of each picked kind. The
            // flag stays set, so it is consumed again on the next play scene until a Menu scene
            // clears it.
            if(newScene.name.StartsWith("Level") || newScene.name == "Boss" || newScene.name == "EndLess")
            {
                for(int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
                {
                    if(powerUps[i].isChoosing)
                    {
                        MinusPowerUpNumber((PowerUpKind)i, 1);
                    } 
                }
            }
            else if(newScene.name.Contains("Menu"))
            {
                for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
                {
                    powerUps[i].isChoosing = false;
                }
            }
        }

        public PowerUpInfo GetPowerUp(PowerUpKind kind)
        {
            CheckNullPowerUp((int)kind);
            return powerUps[(int)kind];
        }

        public void ChoosePowerUp(PowerUpKind kind)
        {
            CheckNullPowerUp((int)kind);
            // This is a toggle, so calling it twice for the same kind leaves that kind unchosen.
            powerUps[(int)kind].isChoosing = !powerUps[(int)kind].isChoosing;
        }

        public void AddPowerUpNumber(PowerUpKind kind, int amount)
        {
            CheckNullPowerUp((int)kind);
            powerUps[(int)kind].remainNumber += amount;
            PowerUpNumberChanged(kind, amount);
            Save(kind);
        }

        /// <summary>
        /// Subtracts with no lower bound, and the event carries the negated amount. For example, an
        /// amount of 1 is reported as -1.
        /// </summary>
        public void MinusPowerUpNumber(PowerUpKind kind, int amount)
        {
            CheckNullPowerUp((int)kind);
            powerUps[(int)kind].remainNumber -= amount;
            PowerUpNumberChanged(kind, -amount);
            Save(kind);
        }

        public void Save(PowerUpKind kind)
        {
            SaveGame.Save<PowerUpInfo>(keys[(int)kind], powerUps[(int)kind]);
        }

        public void SaveAll()
        {
            for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                SaveGame.Save<PowerUpInfo>(keys[i], powerUps[i]);
            }
        }
        [Button]
        public void Reset()
        {
            for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                if (powerUps[i].isChoosing)
                {
                    powerUps[i].remainNumber = 0;
                }
            }
            SaveAll();
        }

        /// <summary>
        /// Refunds one to each chosen kind and clears its flag. For example, a chosen kind with 2
        /// left becomes 3 and unchosen; unchosen kinds are untouched.
        /// </summary>
        public void ResetStateToNotChoosing()
        {
            for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                if (powerUps[i].isChoosing)
                {
                    powerUps[i].remainNumber ++;
                    powerUps[i].isChoosing = false;
                }
            }
            SaveAll();
        }
    }
}
