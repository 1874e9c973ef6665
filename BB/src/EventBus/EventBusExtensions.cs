/*
 * Adds fire-and-forget raising to IEventBus, plus callback subscriptions that return an
 * IDisposable. Each callback is wrapped in a handler object captured in a closure. Disposing the
 * returned object unsubscribes that same instance, so a second subscription of the same callback
 * is not affected.
 */
using System;
using System.Threading;
using BB.EventBus.Handlers;
using Core.Utils;
using Monosyne.Utils;

namespace BB.EventBus
{
    public static class EventBusExtensions
    {
        public static void RaiseAndForget<TAsyncEvent>(this IEventBus eventBus, TAsyncEvent e) where TAsyncEvent : IEventBusAsyncEvent
        {
            // Uses CancellationToken.None and does not await the task; the task is handed to
            // AvoidUnobserved instead.
            eventBus.RaiseAsync(e, CancellationToken.None).AvoidUnobserved();
        }

        public static IDisposable SubscribeCallback<TEvent>(this IEventBus eventBus, Action<TEvent> action, int priority = 0) where TEvent : IEventBusEvent
        {
            var handler = new CallbackEventHandler<TEvent>(action, priority);
            eventBus.Subscribe(handler);

            return new DisposableSource(() => eventBus.Unsubscribe(handler));
        }

        public static IDisposable SubscribeAsyncCallback<TAsyncEvent>(this IEventBus eventBus, System.Func<TAsyncEvent, System.Threading.Tasks.Task> func, int priority = 0) where TAsyncEvent : IEventBusAsyncEvent
        {
            var handler = new AsyncCallbackEventHandler<TAsyncEvent>(func, priority);
            eventBus.Subscribe(handler);
            return new DisposableSource(() => eventBus.Unsubscribe(handler));
        }

        /// <summary>
        /// The filter runs for every event of type T at the given priority, and the action runs
        /// only when the filter returns true.
        /// </summary>
        public static IDisposable SubscribeIf<T>(this IEventBus eventBus, Action<T> action, Func<T, bool> filter, int priority = 0) where T : IEventBusEvent
        {
            return eventBus.SubscribeCallback<T>(arg =>
            {
                if (filter(arg))
                {
                    action(arg);
                }
            }, priority);
        }
    }
}
