// Stand-in for UniRx (reactive extensions for Unity): the observables the scripts use
// (EveryUpdate, Timer), with Subscribe, TakeWhile, Where and AddTo, run on the Unity stand-in's
// frame loop after Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{

    public class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        public bool IsDisposed { get; private set; }
        public int Count => items.Count;
        public void Add(IDisposable d) { if (IsDisposed) d.Dispose(); else items.Add(d); }
        public void Clear() { foreach (var d in items.ToList()) d.Dispose(); items.Clear(); }
        public void Dispose() { Clear(); IsDisposed = true; }
    }

    public static class Disposable
    {
        sealed class Action : IDisposable
        {
            System.Action a;
            public Action(System.Action a) { this.a = a; }
            public void Dispose() { a?.Invoke(); a = null; }
        }
        public static IDisposable Create(System.Action dispose) => new Action(dispose);
        public static readonly IDisposable Empty = Create(() => { });
    }

    class Observer<T> : IObserver<T>
    {
        readonly System.Action<T> next; readonly System.Action<Exception> error; readonly System.Action done;
        public Observer(System.Action<T> next, System.Action<Exception> error, System.Action done) { this.next = next; this.error = error; this.done = done; }
        public void OnNext(T v) => next?.Invoke(v);
        /// <summary>
        /// An error with no onError handler is logged here, whereas UniRx's default handler
        /// rethrows it.
        /// </summary>
        public void OnError(Exception e) { if (error != null) error(e); else Debug.LogException(e); }
        public void OnCompleted() => done?.Invoke();
    }

    class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    /// <summary>Frame-loop tickers: each subscription is called once per frame after Update.</summary>
    static class Ticker
    {
        static readonly List<Func<bool>> ticks = new List<Func<bool>>();
        static bool hooked;
        public static IDisposable Add(Func<bool> tick)
        {
            if (!hooked) { hooked = true; Engine.Updating += Run; }
            bool alive = true;
            Func<bool> wrapped = () => alive && tick();
            ticks.Add(wrapped);
            return Disposable.Create(() => { alive = false; ticks.Remove(wrapped); });
        }
        static void Run()
        {
            foreach (var t in ticks.ToList())
            {
                bool keep;
                try { keep = t(); } catch (Exception e) { Debug.LogException(e); keep = false; }
                if (!keep) ticks.Remove(t);
            }
        }
    }

    public static class Observable
    {
        /// <summary>Emits the frame count once per frame, from the next frame on.</summary>
        public static IObservable<long> EveryUpdate() => new AnonymousObservable<long>(o =>
        {
            int start = Time.frameCount;
            // Each value is Time.frameCount, whereas UniRx's EveryUpdate emits a count that starts
            // at 0.
            return Ticker.Add(() => { if (Time.frameCount > start) o.OnNext(Time.frameCount); return true; });
        });

        /// <summary>Emits once after the due time (game time), then completes.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime) => new AnonymousObservable<long>(o =>
        {
            float at = Time.time + (float)dueTime.TotalSeconds;
            return Ticker.Add(() =>
            {
                if (Time.time < at) return true;
                o.OnNext(0); o.OnCompleted();
                return false;
            });
        });


        /// <summary>
        /// An exception from the predicate (or, in Select, the selector) goes straight up to the
        /// caller here, whereas UniRx's operators catch it, pass it to OnError and dispose.
        /// </summary>
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            new AnonymousObservable<T>(o => source.Subscribe(new Observer<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));

        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) =>
            new AnonymousObservable<R>(o => source.Subscribe(new Observer<T>(v => o.OnNext(selector(v)), o.OnError, o.OnCompleted)));

        /// <summary>Passes values while the predicate holds, then completes and unsubscribes.</summary>
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            new AnonymousObservable<T>(o =>
            {
                IDisposable sub = null; bool stopped = false;
                sub = source.Subscribe(new Observer<T>(v =>
                {
                    if (stopped) return;
                    if (predicate(v)) o.OnNext(v);
                    else { stopped = true; o.OnCompleted(); sub?.Dispose(); }
                }, o.OnError, o.OnCompleted));
                if (stopped) sub.Dispose();
                return Disposable.Create(() => sub.Dispose());
            });

        public static IDisposable Subscribe<T>(this IObservable<T> source, System.Action<T> onNext) => source.Subscribe(new Observer<T>(onNext, null, null));
        public static IDisposable Subscribe<T>(this IObservable<T> source, System.Action<T> onNext, System.Action onCompleted) => source.Subscribe(new Observer<T>(onNext, null, onCompleted));
        public static IDisposable Subscribe<T>(this IObservable<T> source, System.Action<T> onNext, System.Action<Exception> onError, System.Action onCompleted) => source.Subscribe(new Observer<T>(onNext, onError, onCompleted));
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable { container.Add(disposable); return disposable; }
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable { container.Add(disposable); return disposable; }
        /// <summary>Disposed when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable => disposable.AddTo(component.gameObject);
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            IDisposable guard = null;
            // Disposal happens in a later per-frame tick, once gameObject compares equal to null,
            // whereas UniRx disposes from the object's OnDestroy.
            guard = Ticker.Add(() =>
            {
                if (gameObject != null) return true;
                disposable.Dispose();
                return false;
            });
            return disposable;
        }
    }
}
