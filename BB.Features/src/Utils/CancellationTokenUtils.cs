/*
 * Builds a cancellation source that is cancelled the first time some event fires, given delegates
 * that subscribe and unsubscribe a parameterless handler. The linked variant also cancels when the
 * given token cancels. The handler unsubscribes itself before cancelling, so a later raise of the
 * event does nothing more.
 */
using System;
using System.Threading;

namespace BB.Features.Utils
{
    public static class CancellationTokenUtils
    {
        public static CancellationTokenSource FromEvent(Action<Action> subscribe, Action<Action> unSubscribe)
        {
            return FromEvent(new CancellationTokenSource(), subscribe, unSubscribe);
        }

        public static CancellationTokenSource LinkedFromEvent(CancellationToken tokenToLink, Action<Action> subscribe, Action<Action> unSubscribe)
        {
            return FromEvent(CancellationTokenSource.CreateLinkedTokenSource(tokenToLink), subscribe, unSubscribe);
        }

        private static CancellationTokenSource FromEvent(CancellationTokenSource tokenSource, Action<Action> subscribe, Action<Action> unSubscribe)
        {
            void OnEventRaised()
            {
                // Unsubscribing first keeps the handler to a single run even if Cancel triggers
                // callbacks that raise the event again.
                unSubscribe(OnEventRaised);
                try
                {
                    tokenSource.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    // The caller already disposed the source; nothing left to cancel.
                }
            }

            subscribe(OnEventRaised);

            return tokenSource;
        }
        
    }
}
