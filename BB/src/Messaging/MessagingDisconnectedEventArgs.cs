/*
 * Describes why a disconnect happened. Graceful is true exactly when no exception is given, and
 * DisconnectAsync uses this to choose a Successful or Failed result; ToString supplies the reason
 * text in the service's log lines.
 */
using System;

namespace BB.Messaging
{
    public sealed class MessagingDisconnectedEventArgs : EventArgs
    {
        public MessagingDisconnectedEventArgs(object sender)
        {
            Sender = sender;
            Exception = null;
            Graceful = true;
        }

        public MessagingDisconnectedEventArgs(object sender, Exception exception)
        {
            Sender = sender;
            Exception = exception;
            Graceful = Exception == null;
        }

        public object Sender { get; }

        public bool Graceful { get; }
        public Exception Exception { get; }

        public override string ToString() => Graceful ? "Graceful disconnect" : "Disconnect failed: " + Exception;
    }
}
