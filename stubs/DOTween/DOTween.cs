// Stand-in for DOTween (DG.Tweening): a tween engine driven by the Unity stand-in's frame loop.
// Tweens start on the frame after they are created, follow Time.deltaTime (or the unscaled
// clock with SetUpdate(true)), ease, loop, and fire their callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public abstract class Tween
    {
        internal float duration, delay, elapsed, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, autoKill = true, playing = true, started, killed, complete, speedBased, inSequence, backwards;
        internal bool relative, isFrom;
        public object target;
        public TweenCallback onComplete, onStepComplete;

        protected Tween() { DOTween.Add(this); }

        /// <summary>Captures start values when the tween first runs.</summary>
        internal virtual void Startup() { }
        /// <summary>Applies the tween at a position 0..duration of the current loop.</summary>
        internal abstract void Apply(float position, bool yoyoBack, int loop);
        internal virtual float FullDuration => duration;

        internal float Eased(float position)
        {
            float d = FullDuration;
            float t = d <= 0 ? 1 : Mathf.Clamp01(position / d);
            return Easing.Evaluate(ease, t);
        }

        /// <summary>Advances by dt; returns false once the tween is finished.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return false;
            if (!playing || complete) return !complete || !autoKill;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return true;
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float d = FullDuration;
            elapsed += backwards ? -dt : dt;
            while (true)
            {
                if (backwards && elapsed <= 0)
                {
                    elapsed = 0; Apply(0, false, completedLoops); complete = true;
                    return !autoKill;
                }
                if (!backwards && elapsed >= d)
                {
                    completedLoops++;
                    bool yoyo = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
                    if (loops >= 0 && completedLoops >= loops)
                    {
                        Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : d, false, completedLoops - 1);
                        if (loopType == LoopType.Yoyo && loops % 2 == 0) Apply(d, true, completedLoops - 1);
                        complete = true;
                        Call(onStepComplete);
                        Call(onComplete);
                        return !autoKill;
                    }
                    Call(onStepComplete);
                    elapsed -= d;
                    if (d <= 0) elapsed = 0;
                    if (killed) return false;
                    continue;
                }
                break;
            }
            bool back = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            Apply(elapsed, back, completedLoops);
            return true;
        }

        internal void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal void Finish()
        {
            if (killed) return;
            if (!started) { started = true; Startup(); }
            float d = FullDuration;
            int lastLoop = loops < 0 ? 0 : loops - 1;
            completedLoops = loops < 0 ? 1 : loops;
            Apply(d, false, lastLoop);
            if (loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0) Apply(d, true, lastLoop);
            if (!complete) { complete = true; Call(onComplete); }
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float, bool, int> apply;
        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float position, bool yoyoBack, int loop) => apply?.Invoke(position, yoyoBack, loop);
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween, TweenCallback cb)> items = new List<(float, Tween, TweenCallback)>();
        internal float lastStart;
        float position;
        int currentLoop;
        internal Sequence() { ease = Ease.Linear; }
        internal override float FullDuration => duration;
        internal void Add(float at, Tween t)
        {
            t.inSequence = true;
            t.playing = true;
            items.Add((at, t, null));
            float tEnd = at + t.delay + (t.loops < 0 ? t.FullDuration : t.FullDuration * t.loops);
            duration = Math.Max(duration, tEnd);
        }
        internal void AddCallback(float at, TweenCallback cb) { items.Add((at, null, cb)); duration = Math.Max(duration, at); }
        internal override void Apply(float pos, bool yoyoBack, int loop)
        {
            float target = yoyoBack ? duration - pos : pos;
            // A new loop starts again before its first callback.
            float from = loop != currentLoop ? -1 : position;
            currentLoop = loop;
            position = target;
            foreach (var (at, tw, cb) in items.ToList())
            {
                if (cb != null)
                {
                    if (from < at && target >= at || at == 0 && from == 0 && target >= 0 && !startedCallbacks.Contains(cb))
                    {
                        startedCallbacks.Add(cb);
                        Call(cb);
                    }
                    continue;
                }
                if (tw.killed) continue;
                float local = target - at;
                if (local < 0 && from <= at) continue;
                tw.inSequence = true;
                float rel = local - tw.delay;
                if (rel < 0) continue;
                if (!tw.started) { tw.started = true; tw.Startup(); }
                float d = tw.FullDuration;
                int total = tw.loops < 0 ? 1 : tw.loops;
                if (rel >= d * total)
                {
                    if (!tw.complete)
                    {
                        tw.completedLoops = total;
                        tw.Apply(tw.loopType == LoopType.Yoyo && total % 2 == 0 ? 0 : d, false, total - 1);
                        tw.complete = true;
                        tw.Call(tw.onComplete);
                    }
                    continue;
                }
                int loopIndex = d <= 0 ? 0 : (int)(rel / d);
                float p = rel - loopIndex * d;
                bool back = tw.loopType == LoopType.Yoyo && loopIndex % 2 == 1;
                tw.Apply(p, back, loopIndex);
            }
        }
        readonly HashSet<TweenCallback> startedCallbacks = new HashSet<TweenCallback>();
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static void Add(Tween t)
        {
            if (!hooked) { hooked = true; Engine.Updating += Update; }
            t.ease = t is Sequence ? Ease.Linear : defaultEaseType;
            tweens.Add(t);
        }

        static void Update()
        {
            foreach (var t in tweens.ToList())
            {
                if (t.killed) { tweens.Remove(t); continue; }
                if (t.inSequence) continue;
                float dt = t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                bool alive;
                try { alive = t.Advance(dt); }
                catch (Exception e) { Debug.LogException(e); alive = false; }
                if (!alive) Remove(t, false);
            }
        }

        internal static void Remove(Tween t, bool complete)
        {
            if (t.killed) return;
            if (complete) t.Finish();
            t.killed = true;
            tweens.Remove(t);
            if (t is Sequence s) foreach (var i in s.items) if (i.tween != null) Remove(i.tween, false);
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration) =>
            Tweens.Make(getter, setter, endValue, duration, null);

        public static int Kill(object targetOrId, bool complete = false)
        {
            // Only a tween's target is compared in this stub, so a tween cannot be killed by an id
            // here; DOTween.Kill also matches tweens whose id equals the argument.
            var list = tweens.Where(t => !t.killed && !t.inSequence && Equals(t.target, targetOrId)).ToList();
            foreach (var t in list) Remove(t, complete);
            return list.Count;
        }
        public static int KillAll(bool complete = false)
        {
            var list = tweens.Where(t => !t.killed && !t.inSequence).ToList();
            foreach (var t in list) Remove(t, complete);
            tweens.Clear();
            return list.Count;
        }
        internal static IEnumerable<Tween> Of(object o) => tweens.Where(t => !t.killed && Equals(t.target, o)).ToList();
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.AppendInterval(delay).OnStepComplete(callback).SetUpdate(UpdateType.Normal, ignoreTimeScale);
            return s;
        }
    }

    /// <summary>Builds value tweens from a getter and a setter.</summary>
    internal static class Tweens
    {
        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, object target)
        {
            var t = new Tweener { duration = duration, target = target };
            T start = default, end = endValue;
            var lerp = Lerp<T>();
            t.startup = () =>
            {
                start = getter();
                if (t.relative) end = Add(start, endValue);
                if (t.isFrom) { var s = start; start = end; end = s; setter(start); }
                if (t.speedBased) { float dist = Distance(start, end); t.duration = duration <= 0 ? 0 : dist / duration; }
            };
            t.apply = (pos, back, loop) =>
            {
                float k = t.Eased(pos);
                if (back) k = 1 - k;
                T s = start, e = end;
                if (t.loopType == LoopType.Incremental && loop > 0) { for (int i = 0; i < loop; i++) { var diff = Sub(e, s); s = e; e = Add(e, diff); } }
                setter(lerp(s, e, k));
            };
            return t;
        }

        static Func<T, T, float, T> Lerp<T>()
        {
            object f = null;
            if (typeof(T) == typeof(float)) f = (Func<float, float, float, float>)((a, b, k) => a + (b - a) * k);
            else if (typeof(T) == typeof(int)) f = (Func<int, int, float, int>)((a, b, k) => (int)Math.Round(a + (b - a) * (double)k));
            else if (typeof(T) == typeof(Vector3)) f = (Func<Vector3, Vector3, float, Vector3>)((a, b, k) => a + (b - a) * k);
            else if (typeof(T) == typeof(Vector2)) f = (Func<Vector2, Vector2, float, Vector2>)((a, b, k) => a + (b - a) * k);
            else if (typeof(T) == typeof(Color)) f = (Func<Color, Color, float, Color>)((a, b, k) =>
                new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));
            else if (typeof(T) == typeof(Quaternion)) f = (Func<Quaternion, Quaternion, float, Quaternion>)Quaternion.SlerpUnclamped;
            else if (typeof(T) == typeof(string)) f = (Func<string, string, float, string>)((a, b, k) => k >= 1 ? b : b.Substring(0, (int)(b.Length * k)));
            else f = (Func<T, T, float, T>)((a, b, k) => k >= 1 ? b : a);
            return (Func<T, T, float, T>)f;
        }
        static T Add<T>(T a, T b) => (T)Arith(a, b, 1);
        static T Sub<T>(T a, T b) => (T)Arith(a, b, -1);
        static object Arith(object a, object b, int sign)
        {
            switch (a)
            {
                case float x: return x + sign * (float)b;
                case int x: return x + sign * (int)b;
                case Vector3 x: return x + (Vector3)b * sign;
                case Vector2 x: return x + (Vector2)b * sign;
                // A colour, quaternion or other value falls through here, so a relative colour
                // tween ends at the given value itself rather than at start plus that value as in
                // DOTween.
                default: return b;
            }
        }
        static float Distance<T>(T a, T b)
        {
            switch (a)
            {
                case float x: return Math.Abs((float)(object)b - x);
                case int x: return Math.Abs((int)(object)b - x);
                case Vector3 x: return Vector3.Distance(x, (Vector3)(object)b);
                case Vector2 x: return Vector2.Distance(x, (Vector2)(object)b);
                default: return 1;
            }
        }
    }

    /// <summary>DOTween's easing curves of the eases the scripts use (the default OutQuad, InQuad, OutExpo, InBack); any other runs linear.</summary>
    internal static class Easing
    {
        const float c1 = 1.70158f, c3 = c1 + 1;
        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                // Eases such as InSine, OutBounce or InOutElastic fall through to this straight
                // line, while DOTween gives each its own curve, so such tweens keep their duration
                // but not their shape.
                default: return t;
            }
        }
    }
}
