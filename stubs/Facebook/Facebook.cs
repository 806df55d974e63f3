// Stand-in for the Facebook SDK for Unity (Facebook.Unity), a sign-in service: one local account,
// its id and name from the settings FB_USER_ID and FB_USER_NAME, its friends' ids from FB_FRIEND_IDS
// (comma-separated; none by default). Signing in keeps
// a token under Application.persistentDataPath (as the SDK keeps it on the device); Graph calls on
// "/me" are answered from that account on the next frame; shares and app events write one log line.
// No network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface IGraphResult : IResult { }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public class AccessToken
    {
        public string TokenString { get; }
        public string UserId { get; }
        AccessToken(string token, string userId) { TokenString = token; UserId = userId; }

        static string FilePath => Path.Combine(Application.persistentDataPath, "facebook-token");

        /// <summary>The signed-in account's token, or null when nobody is signed in.</summary>
        public static AccessToken CurrentAccessToken =>
            File.Exists(FilePath) ? new AccessToken(File.ReadAllText(FilePath), FB.UserId) : null;

        internal static void Save() => File.WriteAllText(FilePath, Guid.NewGuid().ToString("N"));
    }

    public static class FB
    {
        sealed class Result : IGraphResult, ILoginResult, IShareResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public string RawResult { get; set; }
        }

        internal static string UserId => Setting("FB_USER_ID", "100000000000001");
        static string UserName => Setting("FB_USER_NAME", "Local Player");
        static string[] FriendIds => Setting("FB_FRIEND_IDS", "").Split(',', StringSplitOptions.RemoveEmptyEntries);
        static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Sign-in happens at once with no dialog, so the result never reports an error or a
            // cancellation, unlike the SDK, where the user may cancel. The permissions are only
            // written to the log.
            AccessToken.Save();
            Debug.Log($"[Facebook] signed in {UserId} ({string.Join(",", permissions)})");
            Engine.NextFrame(() => callback?.Invoke(new Result { RawResult = JsonConvert.SerializeObject(new { user_id = UserId, access_token = AccessToken.CurrentAccessToken.TokenString }) }));
        }

        /// <summary>Answers "/me?fields=..." with the fields asked for (id always).</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var parts = query.Split(new[] { '?' }, 2);
            var result = new Result();
            // The HTTP method is ignored, and any path but "/me" answers with an error, whereas
            // the Graph API serves many other paths.
            if (!IsLoggedIn || parts[0].Trim('/') != "me")
            {
                result.Error = IsLoggedIn ? "Unsupported get request." : "An active access token must be used to query information about the current user.";
                result.RawResult = JsonConvert.SerializeObject(new { error = new { message = result.Error } });
            }
            else
            {
                var reply = new JObject { ["id"] = UserId };
                var fields = parts.Length > 1 ? parts[1].Split('&').Where(p => p.StartsWith("fields=")).SelectMany(p => p.Substring(7).Split(',')) : new string[0];
                foreach (var field in fields.Select(f => f.Split('.', '(')[0]))
                {
                    if (field == "name") reply["name"] = UserName;
                    if (field == "picture") reply["picture"] = new JObject { ["data"] = new JObject { ["is_silhouette"] = true } };
                    if (field == "friends") reply["friends"] = new JObject { ["data"] = new JArray(FriendIds.Select(id => new JObject { ["id"] = id })), ["summary"] = new JObject { ["total_count"] = FriendIds.Length } };
                }
                result.RawResult = reply.ToString(Formatting.None);
            }
            Engine.NextFrame(() => callback?.Invoke(result));
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log($"[Facebook] share link {contentURL}");
            // No share dialog opens, and the callback always reports success with an empty post
            // id, whereas the SDK lets the user cancel or fail the share.
            Engine.NextFrame(() => callback?.Invoke(new Result { RawResult = "{\"postId\":\"\"}" }));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource) =>
            Debug.Log($"[Facebook] feed share {link} \"{linkName}\"");

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters) =>
            Debug.Log($"[Facebook] purchase {logPurchase} {currency}{Describe(parameters)}");

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) =>
            Debug.Log($"[Facebook] app event {logEvent}{(valueToSum.HasValue ? " " + valueToSum : "")}{Describe(parameters)}");

        static string Describe(Dictionary<string, object> parameters) =>
            parameters == null ? "" : string.Concat(parameters.Select(p => $" {p.Key}={p.Value}"));
    }
}
