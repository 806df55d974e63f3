// Stand-in for Unity's RemoteSettings (a remote configuration service): there are no remote
// values here, so every read returns the default the code passes.
using System;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        public static int GetInt(string key, int defaultValue = 0) => defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => defaultValue;
    }
}
