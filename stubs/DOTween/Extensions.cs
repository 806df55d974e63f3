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
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.unscaled = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored here and only the independent-update flag is stored, whereas
        /// DOTween also moves the tween onto the chosen update loop (normal, late, fixed or
        /// manual).
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween => t.SetUpdate(isIndependentUpdate);
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; } return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween => t.SetSpeedBased(true);
        public static T SetSpeedBased<T>(this T t, bool speedBased) where T : Tween { if (t != null) t.speedBased = speedBased; return t; }
        public static T From<T>(this T t) where T : Tweener { if (t != null) t.isFrom = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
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
        public static Sequence Join(this Sequence s, Tween t) { if (Open(s, t)) s.Add(s.lastStart, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (Open(s, t)) s.Add(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { if (s != null && !s.started) s.duration += interval; return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (s != null && !s.started && callback != null) s.AddCallback(s.duration, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null) DOTween.Remove(t, complete); }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static void Complete(this Tween t) { if (t != null && !t.killed) { t.Finish(); if (t.autoKill) DOTween.Remove(t, false); } }
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || t.killed) return;
            t.elapsed = 0; t.completedLoops = 0; t.complete = false; t.backwards = false; t.playing = true;
            if (includeDelay) t.delayElapsed = 0;
            if (t.started) t.Apply(0, false, 0);
        }
        public static void PlayBackwards(this Tween t) { if (t != null) { if (t.complete) t.elapsed = t.FullDuration; t.backwards = true; t.playing = true; t.complete = false; } }
    }

    /// <summary>DOTween's shortcuts on Unity components.</summary>
    public static class ShortcutExtensions
    {
        static Tweener Make<T>(DOGetter<T> g, DOSetter<T> s, T end, float d, object target) => Tweens.Make(g, s, end, d, target);

        /// <summary>
        /// The snapping argument is ignored here and in the other shortcuts that take it, so values
        /// stay fractional, whereas DOTween rounds them to whole numbers while tweening when
        /// snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) => Make(() => t.position, v => t.position = v, end, d, t);
        public static Tweener DOMoveY(this Transform t, float end, float d, bool snapping = false) => Make(() => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, d, t);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false) => Make(() => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, d, t);
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => Make(() => t.localScale, v => t.localScale = v, end, d, t);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => Make(() => t.localEulerAngles, v => t.localEulerAngles = v, Near(t.localEulerAngles, end, mode), d, t);
        static Vector3 Near(Vector3 from, Vector3 to, RotateMode mode)
        {
            if (mode != RotateMode.Fast) return to;
            return new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
        }
        /// <summary>
        /// Elasticity is ignored here, and the motion is a sine wave damped linearly to rest. In
        /// DOTween, elasticity sets how far the punch swings past the start value the other way.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1) => Punch(t, () => t.localScale, v => t.localScale = v, punch, d, vibrato);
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
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d, bool snapping = false) => Make(() => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end, d, t);

        public static Tweener DOFade(this Graphic g, float end, float d) => Make(() => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), end, d, g);
        public static Tweener DOFillAmount(this Image i, float end, float d) => Make(() => i.fillAmount, v => i.fillAmount = v, Mathf.Clamp01(end), d, i);
        public static Tweener DOValue(this Slider s, float end, float d, bool snapping = false) => Make(() => s.value, v => s.value = v, end, d, s);
        /// <summary>Types the text out over the duration (scrambling is not imitated).</summary>
        public static Tweener DOText(this Text t, string end, float d, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // The getter always gives an empty string, so typing starts from blank, whereas
            // DOTween starts from the text already shown. The richTextEnabled flag is also
            // ignored, so tags are not kept whole while typing as DOTween does.
            var tw = Make(() => "", v => t.text = v, end ?? "", d, t);
            tw.ease = Ease.Linear;
            return tw;
        }

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
    }
}
