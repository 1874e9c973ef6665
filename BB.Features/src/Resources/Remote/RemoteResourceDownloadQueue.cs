/*
 * Fronts two library download queues, a trackable one and a fast one, and routes each bundle id to
 * one of them by membership in TrackableBundles. Both inner queues raise their events again
 * through this class's own events, so subscribers see one stream without knowing which queue
 * served a bundle. Every public operation is posted to the ThreadWithContext instead of running on
 * the caller. Queue calls therefore run inside that context and may not have happened yet when a
 * method returns. Enqueue and EnqueueNonPriority differ in what they do with a bundle that is
 * already waiting.
 */
using System;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Models;
using RemoteResources;
using XLog;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceDownloadQueue : IRemoteResourceDownloadQueue
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("RemoteResourceDownloadQueue");

        /// <summary>
        /// Events start with empty delegates so they can be invoked without a null check, even when
        /// nobody has subscribed.
        /// </summary>
        public event Action<string> DownloadStarting = delegate { };
        public event Action<string> DownloadCanceled = delegate { };
        public event Action<string, RemoteResourceException> DownloadFailed = delegate { };
        public event Action<string> Downloaded = delegate { };
        public event Action<string> AddingToQueue = delegate { };


        private readonly RemoteResources.RemoteResourceDownloadQueue<string, RemoteResourcePackage>    _trackableDownloadQueue;
        private readonly RemoteResources.RemoteResourceDownloadQueue<string, RemoteResourcePackage>    _fastDownloadQueue;
        private readonly ThreadWithContext                                  _context;
        private readonly TrackableBundles                                   _trackableBundles;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage>  _bundleRepository;
        

        public RemoteResourceDownloadQueue(
            RemoteResources.RemoteResourceDownloadQueue<string, RemoteResourcePackage> trackableDownloadQueue,
            RemoteResources.RemoteResourceDownloadQueue<string, RemoteResourcePackage> fastDownloadQueue,
            ThreadWithContext                   context,
            TrackableBundles                    trackableBundles,
            RemoteResourceBundleRepository<string, RemoteResourcePackage>  bundleRepository)
        {
            _trackableDownloadQueue = trackableDownloadQueue;
            _fastDownloadQueue      = fastDownloadQueue;
            _context                = context;
            _trackableBundles       = trackableBundles;
            _bundleRepository       = bundleRepository;

            // Forwarding through lambdas reads this class's event at raise time, so handlers
            // attached here after construction are still reached.
            _trackableDownloadQueue.DownloadStarting        += bundleId => DownloadStarting(bundleId);
            _trackableDownloadQueue.DownloadCanceled        += bundleId => DownloadCanceled(bundleId);
            _trackableDownloadQueue.DownloadFailed          += (bundleId, e) => DownloadFailed(bundleId, e);
            _trackableDownloadQueue.Downloaded              += bundleId => Downloaded(bundleId);

            _fastDownloadQueue.DownloadStarting             += bundleId => DownloadStarting(bundleId);
            _fastDownloadQueue.DownloadCanceled             += bundleId => DownloadCanceled(bundleId);
            _fastDownloadQueue.DownloadFailed               += (bundleId, e) => DownloadFailed(bundleId, e);
            _fastDownloadQueue.Downloaded                   += bundleId => Downloaded(bundleId);
        }


        public void Enqueue(string bundleId)
        {
            // The queue is picked inside the posted action, so TrackableBundles is read when the
            // action runs, not when Enqueue is called.
            _context.Post(() => {
                var queue = QueueFor(bundleId);
                // Three cases: a bundle already downloading needs nothing; one already waiting is
                // moved forward; anything else is announced through AddingToQueue and then queued.
                // For example, a bundle queued earlier by EnqueueNonPriority is prioritized here
                // instead of being added twice.
                if (queue.IsDownloading(bundleId)) {
                    Log.Info("Requested bundle [" + bundleId + "] is downloading with high priority right now.");
                } else if (queue.IsInQueue(bundleId)) {
                    queue.PrioritizeInQueue(bundleId);
                    Log.Info("Requested bundle [" + bundleId + "] was prioritized in queue with high priority.");
                } else {
                    AddingToQueue(bundleId);
                    queue.Enqueue(bundleId);
                }
            });
        }

        public void EnqueueNonPriority(string bundleId)
        {
            // Unlike Enqueue, a bundle that is already waiting keeps its place here; only a new
            // bundle is added, with AddingToQueue raised first.
            _context.Post(() => { var queue = QueueFor(bundleId);
                if (queue.IsDownloading(bundleId)) {
                    Log.Info("Requested bundle [" + bundleId + "] is downloading with normal priority right now.");
                } else if (queue.IsInQueue(bundleId)) {
                    Log.Info("Requested bundle [" + bundleId + "] is in queue with normal priority right now.");
                } else {
                    AddingToQueue(bundleId);
                    // EnsureAllowedInLimitedMode is called only when the repository knows the
                    // bundle; an unknown id is still queued without it.
                    if (_bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId) != null) {
                        queue.EnsureAllowedInLimitedMode(bundleId);
                    }
                    queue.EnqueueNonPriority(bundleId);
                }
            });
        }

        public void PrioritizeInQueue(string bundleId)
        {
            _context.Post(() => {
                QueueFor(bundleId).PrioritizeInQueue(bundleId);
            });
        }

        public void CancelDonwload(string bundleId)
        {
            _context.Post(() => {
                QueueFor(bundleId).CancelDownload(bundleId);
            });
        }

        /// <summary>
        /// Both inner queues get the same mode, so trackable and fast bundles follow it alike.
        /// </summary>
        public void SwitchDownloadMode(DownloadMode downloadMode)
        {
            _context.Post(() => {
                _fastDownloadQueue.SwitchDownloadMode(downloadMode);
                _trackableDownloadQueue.SwitchDownloadMode(downloadMode);
            });
        }


        private RemoteResources.RemoteResourceDownloadQueue<string, RemoteResourcePackage> QueueFor(string bundleId)
        {
            // Any id not listed as trackable, including an unknown one, goes to the fast queue.
            if (_trackableBundles.Contains(bundleId)) {
                return _trackableDownloadQueue;
            }

            return _fastDownloadQueue;
        }

    }
}
