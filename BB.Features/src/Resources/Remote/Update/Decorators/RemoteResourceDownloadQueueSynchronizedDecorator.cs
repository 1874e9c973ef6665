/*
 * Wraps a download queue so that each bundle added to it opens a resource-creation section on the
 * synchronization context. Each download that completes, fails or is canceled closes one section.
 * The constructor attaches four handlers to the inner queue, and Dispose detaches them. Events and
 * queue operations are forwarded unchanged to the inner queue. Begin and End calls stay balanced
 * only if the inner queue raises one of Downloaded, DownloadFailed or DownloadCanceled for each
 * AddingToQueue.
 */
using System;
using RemoteResources;

namespace BB.Features.Resources.Remote.Update.Decorators
{
    /// <inheritdoc cref="IRemoteResourceDownloadQueue"/>
    internal sealed class RemoteResourceDownloadQueueSynchronizedDecorator : IRemoteResourceDownloadQueue
    {
        #region Data
        
        /// <summary>
        /// Every public event and operation goes straight to this queue, so subscribers attach to
        /// it directly.
        /// </summary>
        private readonly IRemoteResourceDownloadQueue _downloadQueue;
        /// <summary>
        /// Only its BeginCreateResources and EndCreateResources are used here. They are called from
        /// the inner queue's event handlers.
        /// </summary>
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;
        
        #endregion
        
        #region Events

        /// <summary>
        /// A handler added here sits on the inner queue's own event, next to the handlers wired in
        /// the constructor. The inner queue raises it, not this decorator.
        /// </summary>
        public event Action<string> DownloadStarting
        {
            add => _downloadQueue.DownloadStarting += value;
            remove => _downloadQueue.DownloadStarting -= value;
        }
        
        public event Action<string> DownloadCanceled
        {
            add => _downloadQueue.DownloadCanceled += value;
            remove => _downloadQueue.DownloadCanceled -= value;
        }
        
        public event Action<string, RemoteResourceException> DownloadFailed
        {
            add => _downloadQueue.DownloadFailed += value;
            remove => _downloadQueue.DownloadFailed -= value;
        }
        
        public event Action<string> Downloaded
        {
            add => _downloadQueue.Downloaded += value;
            remove => _downloadQueue.Downloaded -= value;
        }

        public event Action<string> AddingToQueue
        {
            add => _downloadQueue.AddingToQueue += value;
            remove => _downloadQueue.AddingToQueue -= value;
        }

        #endregion
        
        #region Ctor

        public RemoteResourceDownloadQueueSynchronizedDecorator(
            IRemoteResourceDownloadQueue downloadQueue,
            IRemoteResourceSynchronizationContext synchronizationContext)
        {
            _downloadQueue = downloadQueue;
            _synchronizationContext = synchronizationContext;
            // DownloadStarting is not hooked. A section therefore opens when a bundle is queued,
            // not when its download begins.
            _downloadQueue.AddingToQueue += OnAddingToQueue;
            _downloadQueue.Downloaded += OnDownloaded;
            _downloadQueue.DownloadCanceled += OnDownloadCancelled;
            _downloadQueue.DownloadFailed += OnDownloadFailed;
        }

        #endregion
        
        #region Interface

        /// <inheritdoc />
        public void Enqueue(string bundleId) => _downloadQueue.Enqueue(bundleId);

        /// <inheritdoc />
        public void EnqueueNonPriority(string bundleId) => _downloadQueue.EnqueueNonPriority(bundleId);

        /// <inheritdoc />
        public void PrioritizeInQueue(string bundleId) => _downloadQueue.PrioritizeInQueue(bundleId);

        /// <inheritdoc />
        public void CancelDonwload(string bundleId) => _downloadQueue.CancelDonwload(bundleId);
        
        /// <inheritdoc />
        public void SwitchDownloadMode(DownloadMode downloadMode) => _downloadQueue.SwitchDownloadMode(downloadMode);

        /// <inheritdoc />
        public void Dispose()
        {
            // After this, no further Begin or End calls are made. A section opened before Dispose
            // is not ended by an end event that comes later.
            _downloadQueue.AddingToQueue -= OnAddingToQueue;
            _downloadQueue.Downloaded -= OnDownloaded;
            _downloadQueue.DownloadCanceled -= OnDownloadCancelled;
            _downloadQueue.DownloadFailed -= OnDownloadFailed;
        }

        #endregion
        #region Implementation

        /// <summary>
        /// The path is not used, so sections are counted rather than tracked per bundle.
        /// </summary>
        private void OnAddingToQueue(string path) => _synchronizationContext.BeginCreateResources();

        /// <summary>
        /// Failure, cancellation and completion all end the section that was opened when the bundle
        /// was queued.
        /// </summary>
        private void OnDownloadFailed(string path, RemoteResourceException exception) =>
            _synchronizationContext.EndCreateResources();

        private void OnDownloadCancelled(string path) => _synchronizationContext.EndCreateResources();

        private void OnDownloaded(string path) => _synchronizationContext.EndCreateResources();

        #endregion
    }
}
