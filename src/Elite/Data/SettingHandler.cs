/*
 * Keeps five player settings (music, sound, control type, sensivity and skill position) in memory
 * and stores them with SaveGame. Awake writes defaults on a first run and then loads all five
 * values into fields. The getters read those fields. The Change methods only update the fields and
 * raise the matching static event. Values reach storage only when SaveAll runs, which happens from
 * OnDestroy or when the app pauses.
 */
using System;
using UnityEngine;
using BayatGames.SaveGamePro;

namespace Elite.Data
{
    public class SettingHandler : PersistentSingleton<SettingHandler>
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check, even
        /// when nothing has subscribed.
        /// </summary>
        public static event Action<bool> MusicChanged = (bool a) => { };
        public static event Action<bool> SoundChanged = (bool a) => { };

        public static event Action<ControlType> ControlTypeChanged = (ControlType a) => { };

        public static event Action<int> SensivityChanged = (int a) => { };
        public static event Action<SkillPosition> SkillPositionChanged = (SkillPosition a) => { };

        private bool isOnMusic;
        private bool isOnSound;
        private ControlType controlType;
        private int sensivity;
        private SkillPosition skillPosition;

        protected override void Awake()
        {
            base.Awake();
            // Only IsOnMusic is tested. Its absence counts as a first run, and all five defaults
            // are written together so that every load below finds its key.
            if (!SaveGame.Exists("IsOnMusic"))
            {
                SaveGame.Save<bool>("IsOnMusic", true);
                SaveGame.Save<bool>("IsOnSound", true);
                SaveGame.Save<ControlType>("ControlType", ControlType.Relative);
                SaveGame.Save<int>("Sensivity", 1);
                SaveGame.Save<SkillPosition>("SkillPosition", SkillPosition.Left);
            }
            // The loads run on every Awake, so the fields always start from the last saved values,
            // not from the defaults above.
            this.isOnMusic = SaveGame.Load<bool>("IsOnMusic");
            this.isOnSound = SaveGame.Load<bool>("IsOnSound");
            this.controlType = SaveGame.Load<ControlType>("ControlType");
            this.sensivity = SaveGame.Load<int>("Sensivity");
            this.skillPosition = SaveGame.Load<SkillPosition>("SkillPosition");
        }

        public bool GetMusicState()
        {
            return this.isOnMusic;
        }

        public bool GetSoundState()
        {
            return this.isOnSound;
        }

        public ControlType GetControlType()
        {
            return this.controlType;
        }

        public int GetSensivity()
        {
            return this.sensivity;
        }

        public SkillPosition GetSkillPosition()
        {
            return this.skillPosition;
        }

        /// <summary>
        /// Toggles rather than sets, and subscribers receive the new state. Nothing is written to
        /// storage here.
        /// </summary>
        public void ChangeMusicSetting()
        {
            isOnMusic = !isOnMusic;
            MusicChanged(isOnMusic);
        }

        public void ChangeSoundSetting()
        {
            isOnSound = !isOnSound;
            SoundChanged(isOnSound);
        }

        public void ChangeControlType(ControlType type)
        {
            this.controlType = type;
            ControlTypeChanged(type);
        }

        /// <summary>
        /// There is no range check: any int is stored and broadcast as given.
        /// </summary>
        public void ChangeSensivity(int sen)
        {
            this.sensivity = sen;
            SensivityChanged(sen);
        }
        public void ChangeSkillPosition(SkillPosition skillPos)
        {
            this.skillPosition = skillPos;
            SkillPositionChanged(skillPos);
        }
        /// <summary>
        /// After Awake, this method and OnApplicationPause are the only places that write settings,
        /// so a change exists only in memory until one of them runs.
        /// </summary>
        void OnDestroy()
        {
            SaveAll();
        }
        void SaveAll()
        {
            SaveGame.Save<bool>("IsOnMusic", isOnMusic);
            SaveGame.Save<bool>("IsOnSound", isOnSound);
            SaveGame.Save<ControlType>("ControlType", controlType);
            SaveGame.Save<int>("Sensivity", sensivity);
            SaveGame.Save<SkillPosition>("SkillPosition", skillPosition);
        }
        /// <summary>
        /// Saves only when the app pauses, not when it resumes.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SaveAll();
            }
        }
    }
}
