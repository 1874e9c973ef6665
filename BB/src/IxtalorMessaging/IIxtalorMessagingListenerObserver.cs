/*
 * Receives failure reports: a failed connection with its messaging state, and failed decoding of a
 * message or of its type, with the raw payload.
 */
using System;
using BB.Messaging;

namespace BB.IxtalorMessaging
{
    public interface IIxtalorMessagingListenerObserver
    {
        void ConnectionFailed(MessagingState state, Exception exception);
        void MessageDecodeFailed(string payload, Exception exception);
        void MessageTypeDecodeFailed(string payload, Exception exception);
    }
}
