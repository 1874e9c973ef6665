/*
 * Receives slot error codes with messages, optionally with an exception, plus disconnect, logout,
 * retry and resume notifications.
 */
using System;
using BB.Messaging;

namespace BB.Slots.Common.Networking
{
    public interface ISlotErrorHandler
    {
        void HandleError(int code, string message);
        void HandleError(int code, string message, Exception exception);
        void HandleDisconnect(MessagingDisconnectedEventArgs args);
        void HandleLogout();
        void HandleRetry();
        void HandleResume();
    }
}
