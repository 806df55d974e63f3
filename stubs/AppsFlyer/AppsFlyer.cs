// Stand-in for the AppsFlyer SDK (an analytics and attribution service): each event writes one log
// line; nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log($"[AppsFlyer] {eventName} {string.Join(" ", (eventValues ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"))}");
}
