/*
 * Collects deep links from DeepLinksStorage into a FIFO queue and republishes each one on
 * TrackUrl. OpenUrl lazily takes the first queued link on its first read and keeps returning that
 * same value afterwards. DequeueUrl takes further links. Reset starts over by replacing the lazy
 * value and clearing both the queue and the TrackUrl history. A lock guards every queue access.
 */
using System;
using System.Collections.Generic;
using BB.Features.DeepLinks.Common;
using Core.Events;

namespace BB.Features.Analytics.DeepLink
{
    internal class DeepLinksTrackingService : IDeepLinksTrackingService, IDisposable
    {
        public HistoricalEventSource<string> TrackUrl { get; } = new HistoricalEventSource<string>();

        private readonly DeepLinksStorage _deepLinksStorage;
        private readonly Queue<string> _urlQueue;
        private readonly object _sync = new object();
        private Lazy<string> _openUrl;

        public DeepLinksTrackingService(DeepLinksStorage deepLinksStorage)
        {
            _deepLinksStorage = deepLinksStorage;
            _urlQueue = new Queue<string>();
            // Because this is lazy, OpenUrl is fixed at its first read. If the queue is empty at
            // that moment, OpenUrl stays null until Reset.
            _openUrl = new Lazy<string>(DequeueUrl);
            _deepLinksStorage.AddDeepLink.SubscribeWithReplay(OnDeepLinkAdded);
        }

        public string OpenUrl => _openUrl.Value;

        public string DequeueUrl()
        {
            lock (_sync)
            {
                // Returns null when nothing is queued instead of throwing.
                return _urlQueue.Count > 0 ? _urlQueue.Dequeue() : null;
            }
        }

        public void Reset()
        {
            // A fresh Lazy is installed, so the next OpenUrl read dequeues from the cleared queue
            // rather than returning the old link.
            _openUrl = new Lazy<string>(DequeueUrl);
            lock (_sync)
            {
                _urlQueue.Clear();
            }

            TrackUrl.Clear();
        }

        public void Dispose()
        {
            _deepLinksStorage.AddDeepLink.Unsubscribe(OnDeepLinkAdded);
            TrackUrl.Dispose();
        }

        private void OnDeepLinkAdded(string link)
        {
            // Null, empty and whitespace-only links are dropped and never queued or raised.
            if (!string.IsNullOrWhiteSpace(link))
            {
                lock (_sync)
                {
                    _urlQueue.Enqueue(link);
                }

                // Raised outside the lock, so subscribers run without holding _sync.
                TrackUrl.Raise(link);
            }
        }
    }
}
