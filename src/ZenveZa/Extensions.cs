using System;
using UniRx;
using UnityEngine;

namespace ZenveZa
{
    /// <summary>The studio's timing helpers for MonoBehaviours, and transform shortcuts.</summary>
    public static partial class Extensions
    {
        /// <summary>
        /// Runs the action once after the delay (game time). Disposing the result cancels it. It
        /// fires even when the object has been deactivated, and stops once it is destroyed.
        /// </summary>
        public static IDisposable Delay(this MonoBehaviour mono, float seconds, Action action)
        {
            return Observable.Timer(TimeSpan.FromSeconds(seconds))
                .Subscribe(_ => { if (mono != null) action(); })
                .AddTo(mono);
        }

        public static void SetPositionY(this Transform transform, float y)
        {
            var p = transform.position;
            transform.position = new Vector3(p.x, y, p.z);
        }
    }
}

/// <summary>Transform shortcuts that scripts outside the ZenveZa namespace use too.</summary>
public static class TransformExtensions
{
    public static void SetLocalScale(this Transform transform, float x, float y, float z)
    {
        transform.localScale = new Vector3(x, y, z);
    }
}
