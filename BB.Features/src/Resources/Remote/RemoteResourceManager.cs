/*
 * Answers whether remote bundles are present in the content provider, and keeps the download
 * queue's mode in step with the network connection. A bundle counts as downloaded only when it is
 * found in the bundle repository and every package's content path is already in the content
 * provider. When the queue reports a finished bundle, a move is scheduled for each of its
 * packages. Repository reads run inside a resources scope from the synchronization context.
 * Dispose detaches the network and queue handlers attached in the constructor.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Composition.Infra;
using BB.Utils;
using Core.Events;
using Core.Network;
using ContentSystem;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceManager : IRemoteResourceManager, IAuthScopeInitializer
    {
        private readonly IContentProvider _contentProvider;
        private readonly IRemoteResourceDownloadQueue _downloadQueue;
        private readonly Update.IRemoteResourceOperationScheduler _operationScheduler;
        private readonly Update.IRemoteResourceSynchronizationContext _synchronizationContext;
        private readonly INetworkStatusMonitor _networkStatusMonitor;
        private readonly RemoteResourceBundleRepository<string, Models.RemoteResourcePackage> _bundleRepository;

        public RemoteResourceManager(
            IContentProvider contentProvider,
            IRemoteResourceDownloadQueue downloadQueue,
            Update.IRemoteResourceOperationScheduler operationScheduler,
            Update.IRemoteResourceSynchronizationContext synchronizationContext,
            INetworkStatusMonitor networkStatusMonitor,
            RemoteResourceBundleRepository<string, Models.RemoteResourcePackage> bundleRepository)
        {
            _contentProvider = contentProvider;
            _downloadQueue = downloadQueue;
            _operationScheduler = operationScheduler;
            _synchronizationContext = synchronizationContext;
            _networkStatusMonitor = networkStatusMonitor;
            _bundleRepository = bundleRepository;

            _networkStatusMonitor.Changed += OnNetworkStatusChanged;
            // Applies the current status once, so the queue's mode matches the connection before
            // the first change arrives.
            OnNetworkStatusChanged(_networkStatusMonitor.Status, _networkStatusMonitor.Status);
            _downloadQueue.Downloaded += OnDownloaded;
        }

        public bool IsDownloaded(string bundleId)
        {
            using (_synchronizationContext.CreateResources())
            {
                return IsDownloadedInternal(bundleId);
            }
        }

        /// <summary>
        /// One scope covers the whole loop. It stops at the first bundle not downloaded, and an
        /// empty sequence returns true.
        /// </summary>
        public bool IsDownloaded(IEnumerable<string> bundleIds)
        {
            using (_synchronizationContext.CreateResources())
            {
                foreach (var bundleId in bundleIds)
                {
                    if (!IsDownloadedInternal(bundleId))
                        return false;
                }
            }
            return true;
        }

        public bool IsDownloadedByPath(string path)
        {
            // The path is mapped to a content node key, which is then used as the bundle id.
            var key = ResourceMetadataUtils.GetContentNodeKey(path);
            
            return IsDownloaded(key);
        }

        public void Dispose()
        {
            _networkStatusMonitor.Changed -= OnNetworkStatusChanged;
            _downloadQueue.Downloaded -= OnDownloaded;
        }

        private void OnNetworkStatusChanged(NetworkStatus previous, NetworkStatus current)
        {
            // Only the new status is used; its connection type is converted to a download mode.
            _downloadQueue.SwitchDownloadMode(current.Connection.ToDownloadMode());
        }

        private void OnDownloaded(string bundleId)
        {
            using (_synchronizationContext.CreateResources())
            {
                var bundle = _bundleRepository.Get<RemoteResourceBundle<string, Models.RemoteResourcePackage>>(bundleId);
                // An id not found in the repository schedules nothing.
                if (bundle != null)
                {
                    foreach (var package in bundle.Resources)
                        _operationScheduler.ScheduleMove(package, bundle);
                }
            }
        }
        
        /// <summary>
        /// The caller must hold a synchronization scope. An unknown bundle returns false; a bundle
        /// with no packages returns true because the loop never runs.
        /// </summary>
        private bool IsDownloadedInternal(string bundleId)
        {
            var bundle = _bundleRepository.Get<RemoteResourceBundle<string, Models.RemoteResourcePackage>>(bundleId);
            if (bundle == null)
                return false;

            var isDownloaded = true;
            foreach (var package in bundle.Resources)
            {
                if (!_contentProvider.Contains(package.ContentPath))
                {
                    isDownloaded = false;
                    break;
                }
            }

            return isDownloaded;
        }
    }
}
