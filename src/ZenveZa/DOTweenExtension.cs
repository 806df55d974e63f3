using System;
using DG.Tweening;
using UnityEngine.UI;

namespace DOTweenExtension
{
    public static class TextExtensions
    {
        /// <summary>Counts the text from one whole number to the other (format shapes each value).</summary>
        public static Tweener DOTextInt(this Text text, int from, int to, float duration, Func<int, string> format = null)
        {
            int value = from;
            return DOTween.To(() => value, v =>
            {
                value = v;
                text.text = format != null ? format(v) : v.ToString();
            }, to, duration).SetTarget(text);
        }
    }
}
