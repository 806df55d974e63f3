// Stand-in for Firebase Analytics and Crashlytics (analytics services): every call writes one line
// to the log; nothing is sent.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name; internal readonly object value;
        public Parameter(string name, string value) { this.name = name; this.value = value; }
        public Parameter(string name, long value) { this.name = name; this.value = value; }
        public Parameter(string name, double value) { this.name = name; this.value = value; }
        public override string ToString() => $"{name}={value}";
    }
    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string ParameterLevel = "level";
        public static void LogEvent(string name) => Debug.Log($"[Analytics] {name}");
        public static void LogEvent(string name, params Parameter[] parameters) => Debug.Log($"[Analytics] {name} {string.Join(" ", parameters.Select(p => p.ToString()))}");
        public static void LogEvent(string name, string parameterName, string value) => Debug.Log($"[Analytics] {name} {parameterName}={value}");
        public static void LogEvent(string name, string parameterName, long value) => Debug.Log($"[Analytics] {name} {parameterName}={value}");
        public static void LogEvent(string name, string parameterName, double value) => Debug.Log($"[Analytics] {name} {parameterName}={value}");
        public static void LogEvent(string name, string parameterName, int value) => Debug.Log($"[Analytics] {name} {parameterName}={value}");
        public static void SetUserProperty(string name, string value) => Debug.Log($"[Analytics] user property {name}={value}");
        /// <summary>
        /// This is an empty body here, whereas Firebase switches collection on or off for the app.
        /// Since nothing is sent anyway, the flag changes nothing.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
    }
}
namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void ThrowNonFatal() => Debug.Log("[Crashlytics] non-fatal test report");
        public static void Log(string message) => Debug.Log("[Crashlytics] " + message);
    }
}
