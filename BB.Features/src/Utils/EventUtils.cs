/*
 * Wraps event subscriptions in disposables. RegisterEventHandler subscribes a one-shot handler
 * that unsubscribes after its first run, or after the first value meeting the condition; disposing
 * the result removes it sooner. CreateDisposableSubscription keeps the handler until the result is
 * disposed.
 */
using System;
using Core.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Utils
{
    public static class EventUtils
    {
        public static IDisposable RegisterEventHandler(Action<Action> subscribe, Action<Action> unsubscribe, Action action)
        {
            void OnEventReceived()
            {
                action();
                // The action runs before unsubscribing, so an exception from it leaves the handler
                // subscribed.
                unsubscribe(OnEventReceived);
            }
            subscribe(OnEventReceived);
            return new Disposable(() => unsubscribe(OnEventReceived));
        }
        
        public static IDisposable RegisterEventHandler<T>(Action<Action<T>> subscribe, Action<Action<T>> unsubscribe, Action<T> action, Func<T, bool> condition = null)
        {
            void OnEventReceived(T value) 
            {
                // Values failing the condition are ignored, and the handler stays subscribed for
                // the next raise.
                if (condition == null || condition(value))
                {
                    action(value);
                    unsubscribe(OnEventReceived);
                }
            }
            subscribe(OnEventReceived);
            
            return new Disposable(() => unsubscribe(OnEventReceived));
        }
        
        public static IDisposable RegisterClickHandler(this AbstractButtonNode button, Action handler)
        {
            // A null button yields a no-op disposable instead of throwing.
            return button != null ? RegisterEventHandler(a => button.Clicked += a, a => button.Clicked -= a, handler) : Disposable.NullDisposable;
        }
        
        public static IDisposable CreateDisposableSubscription<T>(Action<Action<T>> subscribe, Action<Action<T>> unsubscribe, Action<T> action)
        {
            subscribe(action);
            // Removal matches by delegate, and the same action instance is both added and removed.
            return new Disposable(() => unsubscribe(action));
        }
        
        public static IDisposable CreateDisposableSubscription<T1, T2>(Action<Action<T1, T2>> subscribe, Action<Action<T1, T2>> unsubscribe, Action<T1, T2> action)
        {
            subscribe(action);
            return new Disposable(() => unsubscribe(action));
        }
    }
}
