/*
 * Wraps a replaying subscription to a historical event source in an IDisposable whose disposal
 * unsubscribes that same action.
 */
using System;
using Core.Events;
using Monosyne.Utils;

namespace BB.Features.Pvp
{
    internal static class EventSourceUtils
    {
        public static IDisposable SubscribeWithReplay<T>(HistoricalEventSource<T> eventSource, Action<T> action)
        {
            eventSource.SubscribeWithReplay(action);
            return new DisposableSource(() => eventSource.Unsubscribe(action));
        }
    }
}
