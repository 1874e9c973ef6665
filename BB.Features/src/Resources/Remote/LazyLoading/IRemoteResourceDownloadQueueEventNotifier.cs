/*
 * Events for a bundle id that starts processing and for one that finishes with a ProcessState.
 */
using System;

namespace BB.Features.Resources.Remote.LazyLoading
{
    public interface IRemoteResourceDownloadQueueEventNotifier
    {
        event Action<string> ItemProcessing;
        event Action<string, ProcessState> ItemProcessed;
    }
}
