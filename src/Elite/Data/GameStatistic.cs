/*
 * Holds shared game settings and flags. AirCraftHandler writes isChoosingLockingAirCraft, and the
 * numeric and remote flags are read from Unity RemoteSettings. Start applies the remote values
 * once, then subscribes HandleRemoteUpdate to RemoteSettings.Updated. OnDestroy unsubscribes it,
 * so a destroyed instance is no longer called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Elite.Data
{
    public class GameStatistic : PersistentSingleton<GameStatistic>
    {
        public bool isChoosingLockingAirCraft;
        public bool isRemoteBuyPlaneTry;

        public int gemLoadWave = 20;
        public int openModeHard = 20;
        public int openModeCarzy = 30;
        public float modeNormal = 1;
        public float modeHard = 2;
        public float modeCrazy = 4;
        public int gemWatchAdsShop = 10;
        public int GemThemMang = 20;

        private void HandleRemoteUpdate()
        {
            // Each fallback equals the field's initializer, so a key missing from RemoteSettings
            // gives the same value as the initializer.
            gemLoadWave = RemoteSettings.GetInt("GemToHealth", 20);
            openModeHard = RemoteSettings.GetInt("MedalToOpenModeHard", 20);
            openModeCarzy = RemoteSettings.GetInt("MedalToOpenModeCrazy", 30);
            modeNormal = RemoteSettings.GetFloat("HpEnemyInModeNormal", 1);
            modeHard = RemoteSettings.GetFloat("HpEnemyInModeHard", 2);
            modeCrazy = RemoteSettings.GetFloat("HpEnemyInModeCrazy", 4);
            GemThemMang = RemoteSettings.GetInt("GemThemMang", 20);
            gemWatchAdsShop = RemoteSettings.GetInt("GemWatchAdsShop", 10);
            isRemoteBuyPlaneTry = RemoteSettings.GetBool("OpenBuyPlaneTry", true);
        }
        private void Start()
        {
            HandleRemoteUpdate();
            RemoteSettings.Updated += HandleRemoteUpdate;
        }

        private void OnDestroy()
        {
            RemoteSettings.Updated -= HandleRemoteUpdate;
        }
    }
}
