/*
 * Queues bundle downloads by id, with priority and non-priority enqueueing, reprioritizing,
 * cancelling, and switching of the download mode. Events report each stage by bundle id: adding,
 * starting, cancelled, failed with a RemoteResourceException, and downloaded.
 */
using RemoteResources;
using System;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceDownloadQueue
    {
        event Action<string> DownloadStarting;
        event Action<string> DownloadCanceled;
        event Action<string, RemoteResourceException> DownloadFailed;
        event Action<string> Downloaded;
        event Action<string> AddingToQueue;

        void Enqueue(string bundleId);
        void EnqueueNonPriority(string bundleId);
        void PrioritizeInQueue(string bundleId);
        void CancelDonwload(string bundleId);
        void SwitchDownloadMode(DownloadMode downloadMode);
    }
}
