// Stand-in for DOTween's setting and control extension methods and its shortcuts on Unity types.
// The setting methods tolerate a null tween, and appending to a sequence that has already
// started lets the appended tween play on its own.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween => t.SetEase(ease);
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween => t;
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.unscaled = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween => t;
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween => t.SetUpdate(isIndependentUpdate);
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; } return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween => t.SetAutoKill(true);
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { if (t != null) t.autoKill = autoKill; return t; }
        public static T SetRelative<T>(this T t) where T : Tween => t.SetRelative(true);
        public static T SetRelative<T>(this T t, bool relative) where T : Tween { if (t != null) t.relative = relative; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween => t.SetSpeedBased(true);
        public static T SetSpeedBased<T>(this T t, bool speedBased) where T : Tween { if (t != null) t.speedBased = speedBased; return t; }
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween => t;
        public static T From<T>(this T t) where T : Tweener { if (t != null) t.isFrom = true; return t; }
        public static T From<T>(this T t, bool isRelative) where T : Tweener { if (t != null) { t.isFrom = true; t.relative = isRelative; } return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }

        static bool Open(Sequence s, Tween t)
        {
            if (s == null || t == null) return false;
            if (s.started || s.killed) return false; // the tween plays on its own
            return true;
        }
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (!Open(s, t)) return s;
            s.lastStart = s.duration;
            s.Add(s.duration, t);
            return s;
        }
        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (!Open(s, t)) return s;
            float shift = t.delay + t.FullDuration * Math.Max(1, t.loops);
            for (int i = 0; i < s.items.Count; i++) s.items[i] = (s.items[i].at + shift, s.items[i].tween, s.items[i].cb);
            s.duration += shift;
            s.Add(0, t);
            return s;
        }
        public static Sequence Join(this Sequence s, Tween t) { if (Open(s, t)) s.Add(s.lastStart, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (Open(s, t)) s.Add(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { if (s != null && !s.started) s.duration += interval; return s; }
        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (s == null || s.started) return s;
            for (int i = 0; i < s.items.Count; i++) s.items[i] = (s.items[i].at + interval, s.items[i].tween, s.items[i].cb);
            s.duration += interval;
            return s;
        }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (s != null && !s.started && callback != null) s.AddCallback(s.duration, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { if (s != null && !s.started && callback != null) s.AddCallback(atPosition, callback); return s; }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) => s.InsertCallback(0, callback);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null) DOTween.Remove(t, complete); }
        public static T Play<T>(this T t) where T : Tween { if (t != null && !t.playing) { t.playing = true; t.Call(t.onPlay); } return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.playing) { t.playing = false; t.Call(t.onPause); } return t; }
        public static void TogglePause(this Tween t) { if (t != null) t.playing = !t.playing; }
        public static void Complete(this Tween t) { if (t != null && !t.killed) { t.Finish(); if (t.autoKill) DOTween.Remove(t, false); } }
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || t.killed) return;
            t.elapsed = 0; t.completedLoops = 0; t.complete = false; t.backwards = false; t.playing = true;
            if (includeDelay) t.delayElapsed = 0;
            if (t.started) t.Apply(0, false, 0);
        }
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || t.killed) return;
            if (t.started) t.Apply(0, false, 0);
            t.elapsed = 0; t.completedLoops = 0; t.complete = false; t.playing = false;
            if (includeDelay) t.delayElapsed = 0;
        }
        public static void PlayForward(this Tween t) { if (t != null) { t.backwards = false; t.playing = true; t.complete = false; } }
        public static void PlayBackwards(this Tween t) { if (t != null) { if (t.complete) t.elapsed = t.FullDuration; t.backwards = true; t.playing = true; t.complete = false; } }
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || t.killed) return;
            if (!t.started) { t.started = true; t.Startup(); }
            t.elapsed = to; t.Apply(Mathf.Min(to, t.FullDuration), false, 0); t.playing = andPlay;
        }
        public static bool IsActive(this Tween t) => t != null && !t.killed;
        public static bool IsPlaying(this Tween t) => t != null && !t.killed && t.playing && !t.complete;
        public static bool IsComplete(this Tween t) => t != null && t.complete;
        public static float Duration(this Tween t, bool includeLoops = true) => t == null ? 0 : t.FullDuration * (includeLoops ? Math.Max(1, t.loops) : 1);
        public static float Elapsed(this Tween t, bool includeLoops = true) => t?.elapsed ?? 0;
        public static int CompletedLoops(this Tween t) => t?.completedLoops ?? 0;
        public static YieldInstruction WaitForCompletion(this Tween t) => new WaitUntilTween(t);
        class WaitUntilTween : YieldInstruction { public WaitUntilTween(Tween t) { } }
    }

    /// <summary>DOTween's shortcuts on Unity components.</summary>
    public static class ShortcutExtensions
    {
        static Tweener Make<T>(DOGetter<T> g, DOSetter<T> s, T end, float d, object target) => Tweens.Make(g, s, end, d, target);

        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) => Make(() => t.position, v => t.position = v, end, d, t);
        public static Tweener DOMoveX(this Transform t, float end, float d, bool snapping = false) => Make(() => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end, d, t);
        public static Tweener DOMoveY(this Transform t, float end, float d, bool snapping = false) => Make(() => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, d, t);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false) => Make(() => t.localPosition, v => t.localPosition = v, end, d, t);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false) => Make(() => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, d, t);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false) => Make(() => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, d, t);
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => Make(() => t.localScale, v => t.localScale = v, end, d, t);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => Make(() => t.eulerAngles, v => t.eulerAngles = v, Near(t.eulerAngles, end, mode), d, t);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => Make(() => t.localEulerAngles, v => t.localEulerAngles = v, Near(t.localEulerAngles, end, mode), d, t);
        static Vector3 Near(Vector3 from, Vector3 to, RotateMode mode)
        {
            if (mode != RotateMode.Fast) return to;
            return new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
        }
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1) => Punch(t, () => t.localScale, v => t.localScale = v, punch, d, vibrato);
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1, bool snapping = false) => Punch(t, () => t.localPosition, v => t.localPosition = v, punch, d, vibrato);
        public static Tweener DOShakePosition(this Transform t, float d, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) => Punch(t, () => t.localPosition, v => t.localPosition = v, new Vector3(strength, strength, 0), d, vibrato);
        public static Tweener DOShakeScale(this Transform t, float d, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) => Punch(t, () => t.localScale, v => t.localScale = v, new Vector3(strength, strength, 0), d, vibrato);
        /// <summary>Oscillates around the start value and settles back on it.</summary>
        static Tweener Punch(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 punch, float d, int vibrato)
        {
            Vector3 start = default;
            float k = 0;
            var tw = Make(() => 0f, v => k = v, 1f, d, target);
            tw.ease = Ease.Linear;
            var startup = tw.startup;
            tw.startup = () => { start = g(); startup(); };
            var apply = tw.apply;
            tw.apply = (p, back, loop) => { apply(p, back, loop); s(start + punch * ((1 - k) * Mathf.Sin(k * Mathf.PI * Math.Max(1, vibrato)))); };
            return tw;
        }
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d, bool snapping = false) => Make(() => t.anchoredPosition, v => t.anchoredPosition = v, end, d, t);
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float d, bool snapping = false) => Make(() => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), end, d, t);
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d, bool snapping = false) => Make(() => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end, d, t);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float d, bool snapping = false) => Make(() => t.sizeDelta, v => t.sizeDelta = v, end, d, t);

        public static Tweener DOFade(this Graphic g, float end, float d) => Make(() => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), end, d, g);
        public static Tweener DOColor(this Graphic g, Color end, float d) => Make(() => g.color, v => g.color = v, end, d, g);
        public static Tweener DOFillAmount(this Image i, float end, float d) => Make(() => i.fillAmount, v => i.fillAmount = v, Mathf.Clamp01(end), d, i);
        public static Tweener DOFade(this CanvasGroup c, float end, float d) => Make(() => c.alpha, v => c.alpha = v, end, d, c);
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => Make(() => r.color.a, v => r.color = new Color(r.color.r, r.color.g, r.color.b, v), end, d, r);
        public static Tweener DOColor(this SpriteRenderer r, Color end, float d) => Make(() => r.color, v => r.color = v, end, d, r);
        public static Tweener DOValue(this Slider s, float end, float d, bool snapping = false) => Make(() => s.value, v => s.value = v, end, d, s);
        /// <summary>Types the text out over the duration (scrambling is not imitated).</summary>
        public static Tweener DOText(this Text t, string end, float d, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            var tw = Make(() => "", v => t.text = v, end ?? "", d, t);
            tw.ease = Ease.Linear;
            return tw;
        }
        public static Tweener DOOrthoSize(this Camera c, float end, float d) => Make(() => c.orthographicSize, v => c.orthographicSize = v, end, d, c);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOKill(this Material m, bool complete = false) => DOTween.Kill(m, complete);
        public static int DOPlay(this Component c) => DOTween.Play(c);
        public static int DOPause(this Component c) => DOTween.Pause(c);
        public static int DORestart(this Component c, bool includeDelay = true) => DOTween.Restart(c);
    }
}
