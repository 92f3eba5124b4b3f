// Stand-in for UniRx (UniRx, UniRx.Triggers): a small working replacement written from the game's calls; not the library.
// Only the OnNext path is modelled (no errors, no completion). Everything runs on the game's frame.
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();

        public override string ToString() => "()";
    }

    public interface IObservable<T>
    {
        /// <summary>
        /// In UniRx this is System.IObservable&lt;T&gt;, whose Subscribe takes an
        /// IObserver&lt;T&gt;, with the Action overload supplied as an extension; here Subscribe
        /// takes only the callback, so there is no error or completion channel.
        /// </summary>
        IDisposable Subscribe(Action<T> onNext);
    }

    public sealed class Subject<T> : IObservable<T>
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public void OnNext(T value)
        {
            // A snapshot, so a callback may subscribe or dispose safely.
            foreach (var subscription in _subscriptions.ToArray())
            {
                if (!subscription.IsDisposed)
                {
                    subscription.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(Action<T> onNext)
        {
            var subscription = new Subscription(this, onNext);
            _subscriptions.Add(subscription);
            return subscription;
        }

        private sealed class Subscription : IDisposable
        {
            private readonly Subject<T> _subject;
            internal readonly Action<T> OnNext;
            internal bool IsDisposed;

            internal Subscription(Subject<T> subject, Action<T> onNext)
            {
                _subject = subject;
                OnNext = onNext;
            }

            public void Dispose()
            {
                IsDisposed = true;
                _subject._subscriptions.Remove(this);
            }
        }
    }

    public static class Observable
    {
        /// <summary>Fires 0 once, after dueTime of scaled game time, at the start of a frame.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(onNext => new FrameTimer((float)dueTime.TotalSeconds, () => onNext(0L)));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonymousObservable<T>(onNext => source.Subscribe(x =>
            {
                if (predicate(x))
                {
                    onNext(x);
                }
            }));
        }

        /// <summary>Counts scaled time on Engine.BeforeUpdate and runs its action once.</summary>
        private sealed class FrameTimer : IDisposable
        {
            private readonly Action _action;
            private float _remaining;

            internal FrameTimer(float seconds, Action action)
            {
                _remaining = seconds;
                _action = action;
                Engine.BeforeUpdate += Tick;
            }

            private void Tick()
            {
                _remaining -= Time.deltaTime;
                if (_remaining <= 0f)
                {
                    Dispose();
                    _action();
                }
            }

            public void Dispose()
            {
                Engine.BeforeUpdate -= Tick;
            }
        }
    }

    /// <summary>A cold observable: each Subscribe runs subscribe afresh.</summary>
    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<Action<T>, IDisposable> _subscribe;

        internal AnonymousObservable(Func<Action<T>, IDisposable> subscribe)
        {
            _subscribe = subscribe;
        }

        public IDisposable Subscribe(Action<T> onNext)
        {
            var disposed = false;
            var inner = _subscribe(x =>
            {
                if (!disposed)
                {
                    onNext(x);
                }
            });
            return new ActionDisposable(() =>
            {
                disposed = true;
                inner.Dispose();
            });
        }
    }

    internal sealed class ActionDisposable : IDisposable
    {
        private Action _dispose;

        internal ActionDisposable(Action dispose)
        {
            _dispose = dispose;
        }

        public void Dispose()
        {
            var dispose = _dispose;
            _dispose = null;
            dispose?.Invoke();
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes the subscription when the GameObject is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            }
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return disposable.AddTo(component.gameObject);
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return new AnonymousObservable<Unit>(onNext =>
            {
                UnityAction listener = () => onNext(Unit.Default);
                button.onClick.AddListener(listener);
                return new ActionDisposable(() => button.onClick.RemoveListener(listener));
            });
        }
    }

    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        /// <summary>Fires on every Update of the component's GameObject, through a hidden trigger component.</summary>
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null)
            {
                return new Subject<Unit>(); // never fires
            }
            var gameObject = component.gameObject;
            var trigger = gameObject.GetComponent<ObservableUpdateTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<ObservableUpdateTrigger>();
            }
            return trigger.UpdateAsObservable();
        }
    }

    /// <summary>Publishes its GameObject's Update.</summary>
    public sealed class ObservableUpdateTrigger : MonoBehaviour
    {
        [NonSerialized]
        private Subject<Unit> _update;

        /// <summary>
        /// UniRx's trigger also completes its subject when the GameObject is destroyed; this stub
        /// has no OnDestroy, so subscribers are released only by their own disposal, such as
        /// through AddTo.
        /// </summary>
        private void Update()
        {
            _update?.OnNext(Unit.Default);
        }

        public IObservable<Unit> UpdateAsObservable()
        {
            return _update ?? (_update = new Subject<Unit>());
        }
    }

    /// <summary>Disposes what AddTo gave it when its GameObject is destroyed.</summary>
    public sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized]
        private List<IDisposable> _disposables = new List<IDisposable>();

        [NonSerialized]
        private bool _destroyed;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (_destroyed)
            {
                disposable.Dispose();
                return;
            }
            _disposables.Add(disposable);
        }

        private void OnDestroy()
        {
            _destroyed = true;
            foreach (var disposable in _disposables.ToArray())
            {
                disposable.Dispose();
            }
            _disposables.Clear();
        }
    }
}
