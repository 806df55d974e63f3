// Stand-in for LeanTween (tweening library): delayedCall runs its action once the delay has passed
// in game time, on the Unity stand-in's frame loop after Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<(float at, Action action)> calls = new List<(float, Action)>();
    static bool hooked;

    public static void delayedCall(float delayTime, Action callback)
    {
        if (!hooked) { hooked = true; Engine.Updating += Update; }
        calls.Add((Time.time + delayTime, callback));
    }

    static void Update()
    {
        foreach (var c in calls.ToArray())
        {
            if (Time.time < c.at) continue;
            calls.Remove(c);
            try { c.action(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
