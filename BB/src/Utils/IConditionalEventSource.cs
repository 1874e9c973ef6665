/*
 * Subscribes callbacks together with parameters and unsubscribes them by callback alone.
 */
using System;

namespace BB.Utils
{
    public interface IConditionalEventSource<in TEventParams>
    {
        void Subscribe(Action action, TEventParams parameters);
        void Unsubscribe(Action action);
    }
}
