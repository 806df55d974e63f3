// Stand-in for the NiobiumStudios Daily Rewards asset: DailyRewardsCore<T>, the base of the
// game's reward timers, takes `now` from the local clock (no world-clock service), and
// DailyRewardsInterface, the asset's daily-reward popup, of which the game uses only the static
// DoneClaim event. That popup is not part of the game's scripts, so nothing raises DoneClaim here.
using System;
using System.Collections;
using UnityEngine;

namespace NiobiumStudios
{
    public abstract class DailyRewardsCore<T> : MonoBehaviour where T : Component
    {
        public delegate void OnInitialize(bool error, string errorMessage);
        public static OnInitialize onInitialize;
        public static T instance;

        public DateTime now;
        public bool isInitialized;
        public bool isErrorConnect;
        public string errorMessage;

        protected virtual void Awake() { instance = this as T; }

        public IEnumerator InitializeDate()
        {
            now = DateTime.Now;
            isInitialized = true;
            yield break;
        }
    }

    public class DailyRewardsInterface : MonoBehaviour
    {
        public static event Action DoneClaim;
    }
}
