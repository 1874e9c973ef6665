/*
 * Owns the stream of package registration events and disposes it together with itself.
 */
using System;
using Core.Events;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceEventAggregator : IDisposable
    {
        public readonly HistoricalEventSource<string> PackageRegistered = new HistoricalEventSource<string>();

        public void Dispose()
        {
            PackageRegistered.Dispose();
        }
    }
}
