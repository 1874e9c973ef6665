/*
 * Raises events for slot errors and disconnects, and reports whether an error is handled.
 */
using System;
using BB.Messaging;

namespace BB.Slots.Common.Networking
{
    public interface ISlotErrorReporter
    {
        event Action<int, string, Exception> ErrorOccured;
        event Action<MessagingDisconnectedEventArgs> SlotDisconnected;
        bool IsErrorHandled { get; }
    }
}
