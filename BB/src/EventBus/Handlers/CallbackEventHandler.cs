/*
 * Synchronous handler that calls a stored Action with each event, with the priority kept by the
 * EventHandler base.
 */
using System;

namespace BB.EventBus.Handlers
{
    internal class CallbackEventHandler<T> : EventHandler<T>
    {
        private readonly Action<T> _callback;

        public CallbackEventHandler(Action<T> callback, int priority) : base(priority)
        {
            _callback = callback;
        }

        public override void Handle(T arg)
        {
            _callback(arg);
        }
    }
}
