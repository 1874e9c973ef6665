/*
 * Adds to IServerTimeProvider an event carrying a long and a string on each synchronization.
 */
using System;

namespace BB.Features.Utils.TimeServices.Server
{
    public interface IServerTimeSynchronizationService : IServerTimeProvider
    {
        event Action<long, string> ServerTimeSynchronized;
    }
}
