// Stand-in for Unity's runtime services: Time, coroutine yield instructions, Debug, Application,
// Screen, PlayerPrefs (a JSON file under Application.persistentDataPath) and Resources.Load
// (reads Resources/<path>.json next to the build output).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => scale;
            set { if (value < 0) throw new ArgumentException("Time.timeScale is out of range."); scale = value; }
        }
        internal static void Restart() => time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaTime = frame * scale;
            time += deltaTime;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string text)
        {
            if (type == LogType.Error || type == LogType.Exception) Engine.Errors.Add(text);
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(prefix + text);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        /// <summary>
        /// The context object is dropped; in Unity it only lets the Editor's console point at that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Write(LogType.Exception, e.ToString());
        public static void LogException(Exception e, Object context) => LogException(e);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>From the setting GAME_DATA_DIR, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".plane-shooter");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>The platform the game ships on.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Always true, whereas Unity gives false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Always reports a local network connection, whereas Unity reports the device's current
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only logs the address, whereas Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => Engine.RequestQuit();
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed portrait size, whereas Unity reports the actual window or display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }


    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> data;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JToken> Data
        {
            get
            {
                var path = FilePath;
                if (data == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    data = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) : new Dictionary<string, JToken>();
                }
                return data;
            }
        }
        /// <summary>Forgets the values read into memory (a test's fresh start after clearing the folder).</summary>
        public static void Reload() => data = null;
        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, JToken v) { Data[key] = v; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? v.Value<float>() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue((double)value));
        public static void SetString(string key, string value) => Set(key, new JValue(value));
    }

    public static class Resources
    {
        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Reads Resources/&lt;path&gt;.json into T with Unity's field rules; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(Folder, path + ".json");
            if (!File.Exists(file)) return null;
            var obj = type.IsSubclassOf(typeof(ScriptableObject)) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            UnityJson.Populate(File.ReadAllText(file), obj);
            obj.name = Path.GetFileName(path);
            return obj;
        }
    }
}
