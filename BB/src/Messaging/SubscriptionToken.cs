/*
 * Returned by Subscribe; disposing it passes the same handler back to the messenger's Unsubscribe,
 * and a repeat Dispose finds nothing left to remove.
 */
using System;

namespace BB.Messaging
{
    public class SubscriptionToken<TPayload> : IDisposable
    {
        private readonly IMessenger _messanger;
        private readonly Action<Message<TPayload>> _handler;
        
        public SubscriptionToken(IMessenger messanger, Action<Message<TPayload>> handler)
        {
            _messanger = messanger;
            _handler = handler;
        }

        public void Dispose()
        {
            _messanger.Unsubscribe<TPayload>(_handler);   
        }
    }
}
