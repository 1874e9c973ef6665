/*
 * Holds the event source that connects deep link dispatching to handling; disposing the storage
 * disposes the source.
 */
using System;
using Core.Events;

namespace BB.Features.DeepLinks.Common
{
    public class DeepLinksStorage : IDisposable
    {
        public readonly HistoricalEventSource<string> AddDeepLink = new HistoricalEventSource<string>();

        public void Dispose()
        {
            AddDeepLink.Dispose();
        }
    }
}
