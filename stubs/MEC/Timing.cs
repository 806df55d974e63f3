// Stand-in for More Effective Coroutines (MEC): coroutines of float yields run on the Unity
// stand-in's frame loop (after Update), with delays in game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal int id;
        public bool IsValid => id != 0;
    }
    public enum Segment { Update, FixedUpdate, LateUpdate, RealtimeUpdate }

    public class Timing
    {
        class Run { public int id, waitFor, frame; public IEnumerator<float> routine; public float resumeAt; public bool realtime; public string tag; }
        static readonly List<Run> runs = new List<Run>();
        static int nextId = 1;
        static bool hooked;
        public static float WaitForOneFrame => float.NegativeInfinity;
        public static float WaitForSeconds(float seconds) => Time.time + seconds;
        static int waitHandle;

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine) => Start(coroutine, Segment.Update, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag) => Start(coroutine, Segment.Update, tag);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment) => Start(coroutine, segment, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment, string tag) => Start(coroutine, segment, tag);
        public static CoroutineHandle CallDelayed(float delay, Action action) => RunCoroutine(Delayed(delay, action));
        public static CoroutineHandle CallDelayed(float delay, Action action, GameObject cancelWith) => RunCoroutine(Delayed(delay, action).CancelWith(cancelWith));
        static IEnumerator<float> Delayed(float delay, Action action) { yield return WaitForSeconds(delay); action(); }

        static CoroutineHandle Start(IEnumerator<float> routine, Segment segment, string tag)
        {
            if (!hooked) { hooked = true; Engine.Updating += Update; }
            // Only RealtimeUpdate is told apart; FixedUpdate and LateUpdate coroutines step in the
            // same after-Update pass as Update ones, unlike MEC, which runs each segment in its
            // own Unity loop.
            var r = new Run { id = nextId++, routine = routine, realtime = segment == Segment.RealtimeUpdate, tag = tag };
            runs.Add(r);
            Step(r);
            return new CoroutineHandle { id = r.id };
        }

        static void Step(Run r)
        {
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { runs.Remove(r); return; }
            float v = r.routine.Current;
            // MEC's WaitUntilDone yields NaN to wait on another coroutine; here waitHandle stays
            // 0, so a NaN yield just resumes next frame.
            if (float.IsNaN(v)) { r.resumeAt = 0; r.waitFor = waitHandle; }
            else r.resumeAt = v;
            r.frame = Time.frameCount;
        }

        static void Update()
        {
            foreach (var r in runs.ToList())
            {
                if (!runs.Contains(r)) continue;
                if (r.waitFor != 0 && runs.Any(x => x.id == r.waitFor)) continue;
                r.waitFor = 0;
                if (r.frame == Time.frameCount) continue;
                if ((r.realtime ? Time.realtimeSinceStartup : Time.time) < r.resumeAt) continue;
                Step(r);
            }
        }
    }

    public static class MECExtensionMethods
    {
        /// <summary>Stops the coroutine once the object is destroyed or inactive.</summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
        {
            while (gameObject != null && gameObject.activeInHierarchy && coroutine.MoveNext()) yield return coroutine.Current;
        }
    }
}
