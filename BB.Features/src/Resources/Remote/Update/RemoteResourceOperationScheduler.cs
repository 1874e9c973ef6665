/*
 * Moves downloaded packages into place and removes deleted ones, deferring either step while the
 * package's content is still in use. For a registered package, the work is handed to MarshalAsync
 * and tried once; if unregistering fails, the operation is parked in a dictionary keyed by content
 * path. When the usage manager reports a released path that has a parked operation, every parked
 * operation is retried inside the update logger wrapper, and the ones that succeed are dropped.
 * Packages that are not registered are processed straight away on the calling thread.
 */
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core.Threading;
using RemoteResources;
using System;
using System.Collections.Generic;
using System.Linq;
using XLog;

namespace BB.Features.Resources.Remote.Update
{
    internal sealed class RemoteResourceOperationScheduler : IRemoteResourceOperationScheduler, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceOperationScheduler));

        private readonly IRemoteResourceLastSessionCache _lastSessionCache;

        private readonly IRemoteResourcePackageMover _packageMover;

        private readonly IRemoteResourceSafeContentRegistrar _contentRegistrar;

        private readonly IRemoteResourceUpdateLoggerWrapper _updateLoggerWrapper;

        private readonly IRemoteResourceUsageManager _usageManager;

        private readonly IThreadEnvironment _threadEnvironment;

        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;

        /// <summary>
        /// Parked operations keyed by ContentPath with ordinal comparison. Scheduling the same path
        /// again replaces the earlier entry, so only the latest move or remove for a path is kept.
        /// The dictionary is read and written only inside actions passed to MarshalAsync.
        /// </summary>
        private readonly Dictionary<string, PendingOperation> _pendingOperations;

        private readonly System.Threading.CancellationTokenSource _disposeTokenSource;

        /// <summary>
        /// Cancelled in Dispose. After that, OnResourceReleased ignores releases, and the token
        /// passed to the logger wrapper reports cancellation.
        /// </summary>
        private readonly System.Threading.CancellationToken _disposeToken;

        public RemoteResourceOperationScheduler(
            IRemoteResourceLastSessionCache lastSessionCache,
            IRemoteResourcePackageMover packageMover,
            IRemoteResourceSafeContentRegistrar contentRegistrar,
            IRemoteResourceUpdateLoggerWrapper updateLoggerWrapper,
            IRemoteResourceUsageManager usageManager,
            IThreadEnvironment threadEnvironment,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository)
        {
            _lastSessionCache = lastSessionCache;
            _packageMover = packageMover;
            _contentRegistrar = contentRegistrar;
            _updateLoggerWrapper = updateLoggerWrapper;
            _usageManager = usageManager;
            _threadEnvironment = threadEnvironment;
            _bundleRepository = bundleRepository;

            _pendingOperations = new Dictionary<string, PendingOperation>(StringComparer.Ordinal);
            _disposeTokenSource = new System.Threading.CancellationTokenSource();
            _disposeToken = _disposeTokenSource.Token;

            _usageManager.ResourceReleased += OnResourceReleased;
        }

        public void ScheduleMove(RemoteResourcePackage package, RemoteResourceBundle<string, RemoteResourcePackage> containingBundle)
        {
            var path = package.ContentPath;

            if (_contentRegistrar.IsRegistered(package))
            {
                Log.InfoFormat("'{0}' is registered, marshalling move to Game thread", path);

                _threadEnvironment.MarshalAsync(() =>
                {
                    // A successful unregister leads straight to move, register and cache update. A
                    // failure means the content is still in use, so the move is parked for a later
                    // release.
                    if (!TryProcessDownloadedPackage(package))
                    {
                        Log.InfoFormat("Unable to update '{0}' right away, scheduling the update", path);
                        ScheduleOperation(package, containingBundle, OperationType.Move);
                    }
                });
            }
            else
            {
                Log.InfoFormat("'{0}' is not registered and will be moved right away", path);
                // TryUnregister is not called because the package has nothing registered to
                // release.
                ProcessDownloadedPackage(package);
            }
        }

        public void ScheduleRemove(RemoteResourcePackage package, RemoteResourceBundle<string, RemoteResourcePackage> containingBundle)
        {
            var path = package.ContentPath;

            if (_contentRegistrar.IsRegistered(package))
            {
                Log.InfoFormat("'{0}' is registered, marshalling remove to Game thread", path);

                _threadEnvironment.MarshalAsync(() =>
                {
                    // Passing true lets this path remove the bundle once its last package goes,
                    // because the change processor's own empty check may have seen the package
                    // still present.
                    if (!TryRemovePackage(package, containingBundle, true))
                    {
                        Log.InfoFormat("Unable to remove '{0}' right away, scheduling the removal", path);
                        ScheduleOperation(package, containingBundle, OperationType.Remove);
                    }
                });
            }
            else
            {
                Log.InfoFormat("'{0}' is not registered and will be removed right away", path);
                // Passes false, so the bundle is kept even if it becomes empty. The change
                // processor calls this synchronously and checks the count right afterwards,
                // removing empty bundles itself.
                RemovePackage(package, containingBundle, false);
            }
        }

        public void Dispose()
        {
            _usageManager.ResourceReleased -= OnResourceReleased;

            _disposeTokenSource.Cancel();
            _disposeTokenSource.Dispose();
        }

        private void OnResourceReleased(string path)
        {
            if (_disposeToken.IsCancellationRequested)
            {
                return;
            }

            _threadEnvironment.MarshalAsync(() =>
            {
                // A release for a path with no parked operation does nothing. A match retries
                // every parked operation, not only the one for this path.
                if (_pendingOperations.TryGetValue(path, out var operation))
                {
                    _updateLoggerWrapper.UpdateResources(() =>
                    {
                        // Keys are copied with ToList before any removal, because removing entries
                        // while the Where query is still enumerating the dictionary would throw.
                        // Example: with parked moves for A and B, a release of A retries both; if
                        // only B unregisters, B is dropped and A stays parked.
                        var pathsToRemove = _pendingOperations
                            .Where(pair => TryProcessPendingOperation(pair.Value))
                            .Select(pair => pair.Key)
                            .ToList();

                        foreach (var pair in pathsToRemove)
                        {
                            _pendingOperations.Remove(pair);
                        }
                    }, _disposeToken);
                }
            });
        }

        private bool TryProcessPendingOperation(PendingOperation operation)
        {
            Log.InfoFormat("Trying to process pending '{0}' operation for '{1}'", operation.OperationType, operation.Package.ContentPath);

            switch (operation.OperationType)
            {
                case OperationType.Move:
                    return TryProcessDownloadedPackage(operation.Package);

                case OperationType.Remove:
                    return TryRemovePackage(operation.Package, operation.Bundle, removeEmptyBundle: true);

                // Only Move and Remove exist, so any other value throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(operation.OperationType), operation.OperationType, null);
            }
        }

        private bool TryProcessDownloadedPackage(RemoteResourcePackage package)
        {
            // When unregistering is refused, nothing else happens here. Callers treat false as a
            // signal to park the operation and retry after a later release.
            var unregistered = _contentRegistrar.TryUnregister(package);

            if (unregistered)
            {
                Log.InfoFormat("'{0}' unregistered, processing it", package.ContentPath);
                ProcessDownloadedPackage(package);
            }

            return unregistered;
        }

        private bool TryRemovePackage(RemoteResourcePackage package, RemoteResourceBundle<string, RemoteResourcePackage> bundle, bool removeEmptyBundle)
        {
            var unregistered = _contentRegistrar.TryUnregister(package);

            if (unregistered)
            {
                Log.InfoFormat("'{0}' unregistered, removing it", package.ContentPath);
                RemovePackage(package, bundle, removeEmptyBundle);
            }

            return unregistered;
        }

        /// <summary>
        /// The order matters. The package is moved before it is registered again, and the
        /// last-session cache is updated only after Register returns.
        /// </summary>
        private void ProcessDownloadedPackage(RemoteResourcePackage package)
        {
            _packageMover.Move(package);
            _contentRegistrar.Register(package);
            _lastSessionCache.Update(package);

            Log.InfoFormat("'{0}' processing complete", package.ContentPath);
        }

        private void RemovePackage(RemoteResourcePackage package, RemoteResourceBundle<string, RemoteResourcePackage> bundle, bool removeEmptyBundle)
        {
            bundle.Resources.Remove(package);

            // The repository removal happens only when the caller asks for it and only once the
            // bundle's last package is gone.
            if (removeEmptyBundle && bundle.Resources.Count == 0)
            {
                _bundleRepository.Remove(bundle);
            }
        }

        private void ScheduleOperation(RemoteResourcePackage package, RemoteResourceBundle<string, RemoteResourcePackage> bundle, OperationType operation)
        {
            _pendingOperations[package.ContentPath] = new PendingOperation(package, bundle, operation);
        }

        /// <summary>
        /// Holds everything needed for a retry: the package, the bundle it belongs to (used by
        /// Remove) and which step to run.
        /// </summary>
        private sealed class PendingOperation
        {
            public readonly RemoteResourcePackage Package;

            public readonly RemoteResourceBundle<string, RemoteResourcePackage> Bundle;

            public readonly OperationType OperationType;

            public PendingOperation(
                RemoteResourcePackage package,
                RemoteResourceBundle<string, RemoteResourcePackage> bundle,
                OperationType operationType)
            {
                Package = package;
                Bundle = bundle;
                OperationType = operationType;
            }
        }

        private enum OperationType
        {
            Move,

            Remove
        }
    }
}
