// Replaces the EventStream library's sender interface (stand-in written from the game's callers).
using System;
using System.Collections.Generic;

namespace EventStream.Abstractions
{
    /// <summary>
    /// Delivers a batch of events; the callback gets true when the batch was delivered.
    /// </summary>
    public interface IEventSender
    {
        void SendEvents(IList<Event> events, Action<bool> callback);
    }
}
