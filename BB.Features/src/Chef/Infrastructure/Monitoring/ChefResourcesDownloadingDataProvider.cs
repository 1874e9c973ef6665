/*
 * Tracks remote resources during one loading measurement and sums them up as a downloaded count, a
 * total count and a download time. Requested bundles that are already downloaded are counted as
 * cached, and bundles passing through the download queue move from downloading to downloaded.
 * Download time is measured per batch: a batch begins when a download starts while none tracked
 * here is in progress, and it ends when the last tracked one finishes. Batch times are summed.
 * Start clears the sets and the duration, then subscribes, while Stop only unsubscribes, so
 * GetData still reflects the finished measurement.
 */
using System;
using System.Collections.Generic;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefResourcesDownloadingDataProvider : IChefResourcesDownloadingDataProvider
    {
        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        private readonly IRemoteResourceManager _remoteResourceManager;

        private readonly IRemoteResourceDownloadQueue _remoteResourceDownloadQueue;
        
        /// <summary>
        /// Bundles whose download has started since Start but not finished, and an empty set marks
        /// the boundary between batches.
        /// </summary>
        private readonly HashSet<string> _downloadingResources;
        
        private readonly HashSet<string> _downloadedResources;

        /// <summary>
        /// Bundles requested while already downloaded, which count towards the total but not
        /// towards the downloaded count.
        /// </summary>
        private readonly HashSet<string> _cachedResources;

        /// <summary>
        /// Not reset by ClearData, because ClearData empties the downloading set, so the next
        /// download start always overwrites this value.
        /// </summary>
        private DateTime _firstResourceInBatchDownloadStartedTime;
        
        private float _resourcesDownloadDurationSeconds;
        
        public ChefResourcesDownloadingDataProvider(ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator,
            IRemoteResourceManager remoteResourceManager,
            IRemoteResourceDownloadQueue remoteResourceDownloadQueue)
        {
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _remoteResourceManager = remoteResourceManager;
            _remoteResourceDownloadQueue = remoteResourceDownloadQueue;
            
            _downloadingResources = new HashSet<string>();
            _downloadedResources = new HashSet<string>();
            _cachedResources = new HashSet<string>();
        }

        public ChefResourcesDownloadingData GetData()
        {
            // Example: 3 cached and 2 downloaded bundles give DownloadedCount 2 and TotalCount 5.
            int totalCount = _cachedResources.Count + _downloadedResources.Count;
            
            return new ChefResourcesDownloadingData(_downloadedResources.Count, totalCount, _resourcesDownloadDurationSeconds);
        }
        
        public void Start()
        {
            ClearData();
            
            SubscribeToEvents();
        }

        public void Stop()
        {
            UnsubscribeFromEvents();
        }

        private void ClearData()
        {
            _downloadingResources.Clear();
            _downloadedResources.Clear();
            _cachedResources.Clear();

            _resourcesDownloadDurationSeconds = 0f;
        }

        private void SubscribeToEvents()
        {
            _loadingMonitoringEventAggregator.RemoteResourceRequested.Subscribe(OnRemoteResourceRequested);
            
            _remoteResourceDownloadQueue.DownloadStarting += OnRemoteResourceDownloadStarting;
            _remoteResourceDownloadQueue.Downloaded += OnRemoteResourceDownloaded;
        }

        private void UnsubscribeFromEvents()
        {
            _loadingMonitoringEventAggregator.RemoteResourceRequested.Unsubscribe(OnRemoteResourceRequested);
            
            _remoteResourceDownloadQueue.DownloadStarting -= OnRemoteResourceDownloadStarting;
            _remoteResourceDownloadQueue.Downloaded -= OnRemoteResourceDownloaded;
        }
        
        private void OnRemoteResourceRequested(string bundleId)
        {
            // A bundle already in any of the three sets is skipped, so repeated requests count it
            // once, and a bundle still downloading is never counted as cached.
            if (!_downloadingResources.Contains(bundleId) 
                && !_cachedResources.Contains(bundleId)
                && !_downloadedResources.Contains(bundleId) 
                && _remoteResourceManager.IsDownloaded(bundleId))
            {
                _cachedResources.Add(bundleId);
            }
        }

        private void OnRemoteResourceDownloadStarting(string bundleId)
        {
            // Example: bundles A and B start at 0 s and 1 s, A finishes at 2 s and B at 4 s, and
            // the single batch adds 4 s rather than 2 s plus 3 s.
            if (_downloadingResources.Count == 0)
            {
                _firstResourceInBatchDownloadStartedTime = Time.Now;
            }
            
            _downloadingResources.Add(bundleId);
        }

        private void OnRemoteResourceDownloaded(string bundleId)
        {
            bool wasTracked = _downloadingResources.Remove(bundleId);
            // Added even when its start was not seen since Start, so such a download still counts
            // as downloaded but adds no time.
            _downloadedResources.Add(bundleId);

            // The wasTracked check stops an unseen completion, while nothing is downloading, from
            // adding time measured from an earlier batch's start.
            if (wasTracked && _downloadingResources.Count == 0)
            {
                _resourcesDownloadDurationSeconds += (float)(Time.Now - _firstResourceInBatchDownloadStartedTime).TotalSeconds;
            }
        }
    }
}
