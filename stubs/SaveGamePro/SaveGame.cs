// Stand-in for BayatGames SaveGamePro: each key is one JSON file under
// Application.persistentDataPath/SaveGame, written with Unity's field rules.
using System;
using System.IO;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        static string Dir
        {
            get { var d = Path.Combine(Application.persistentDataPath, "SaveGame"); Directory.CreateDirectory(d); return d; }
        }
        static string FileOf(string identifier)
        {
            foreach (var c in Path.GetInvalidFileNameChars()) identifier = identifier.Replace(c, '_');
            return Path.Combine(Dir, identifier + ".json");
        }

        public static bool Exists(string identifier) => File.Exists(FileOf(identifier));
        public static void Save<T>(string identifier, T value) => File.WriteAllText(FileOf(identifier), UnityJson.ToJson(value));
        public static T Load<T>(string identifier) => Load(identifier, default(T));
        public static T Load<T>(string identifier, T defaultValue)
        {
            var f = FileOf(identifier);
            if (!File.Exists(f)) return defaultValue;
            try { return UnityJson.FromJson<T>(File.ReadAllText(f)); }
            catch (Exception e) { Debug.LogException(e); return defaultValue; }
        }
        /// <summary>Reads the saved value into an existing object (its fields, or a collection's items).</summary>
        public static void LoadInto(string identifier, object value)
        {
            var f = FileOf(identifier);
            if (File.Exists(f)) UnityJson.Populate(File.ReadAllText(f), value);
        }
        public static void Delete(string identifier) { var f = FileOf(identifier); if (File.Exists(f)) File.Delete(f); }
        public static void Clear() { foreach (var f in Directory.GetFiles(Dir)) File.Delete(f); }
    }
}
