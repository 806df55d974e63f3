using Elite.Data;
using NewUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Scenes
{
    /// <summary>
    /// The first scene: creates the persistent objects (the first-session timers, the data set, the
    /// data handlers, sound and music, the frame-rate text) and loads "Menu". The data set is read
    /// once per process; the handlers are made when they are not there yet.
    /// </summary>
    public static class BootScene
    {
        public const string Name = "Boot";
        static bool dataLoaded;

        public static void Build()
        {
            // The timers start before the saved data is first touched (GameUnit writes "Medal" as it
            // wakes, FirstSessionTimer's sign of an old player), as in a first scene of their own.
            // On quit the counter's 9999 goes first, then the timer's time played.
            Persistent<FirstSessionTimeCountByUpdate>();
            Persistent<FirstSessionTimer>();
            Engine.RunStarts();
            if (!dataLoaded)
            {
                dataLoaded = true;
                var init = SceneKit.Make<InitData>("InitData");
                init.data = Resources.Load<SerializableSet>("SerializableSet");
                Object.DontDestroyOnLoad(SceneKit.On(init));
            }
            Persistent<GameUnit>();
            Persistent<GameStatistic>();
            Persistent<CacheAvatarManager>();
            Persistent<SettingHandler>();
            Persistent<AchievementHandler>();
            Persistent<DailyQuestHandler>();
            Persistent<EndlessQuestHandler>();
            Persistent<PowerUpHandler>();
            Persistent<SocialInteractiveHandler>();
            Persistent<IronSourceManager>();
            Persistent<IAPController>();
            Persistent<TimerHoldOnUI>();
            Persistent<OnlineReWardControl>();
            Persistent<LanleFenMain>(net => net.uri = System.Environment.GetEnvironmentVariable("GAME_SERVER_URI") ?? "http://127.0.0.1:9943/1943/");
            Persistent<SoundBase>();
            Persistent<MusicBase>(music => music.music = SceneKit.Many<AudioClip>("music", 3, music.transform));
            Persistent<ShowFPS>(fps =>
            {
                fps.gameObject.AddComponent<Canvas>();
                fps.text = SceneKit.Label(fps, "Text");
            });
            SceneManager.LoadScene("Menu");
        }

        /// <summary>A root object kept across scenes, unless one is already there; its fields set before it wakes.</summary>
        static void Persistent<T>(System.Action<T> setup = null) where T : Component
        {
            if (Object.FindObjectOfType<T>() != null)
            {
                return;
            }
            var c = SceneKit.Make<T>(typeof(T).Name);
            setup?.Invoke(c);
            Object.DontDestroyOnLoad(c.gameObject);
            SceneKit.On(c);
        }
    }
}
