/*
 * Matches a freshly generated set of remote resource bundles against the bundles remembered from
 * earlier runs. It keeps and registers packages whose cached files still pass the version,
 * download, size and CRC checks, and deletes the files of everything that no longer matches.
 * Initialize wraps InitializeCore in a synchronization-context scope. InitializeCore reads the
 * bundle cache merged with the last-session cache and walks the new bundles in slash-depth order,
 * running TryInitializeBundle (which uses CheckPackage and Remove) on each. It then reports the
 * collected check failures and, unless cancelled, cleans up leftovers and persists the new bundles
 * to the repository and the bundle cache.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.DeviceTypeMetrics;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Default;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update;
using BB.Utils;
using Core;
using Core.Utils;
using RemoteResources;
using System;
using System.Collections.Generic;
using System.Linq;
using XLog;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceBundlesInitializer : IRemoteResourceBundlesInitializer
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceBundlesInitializer));

        /// <summary>
        /// Scale factor for the performance metric: the measured time is normalised to this many
        /// bundles, so runs with different bundle counts report comparable numbers.
        /// </summary>
        private const int MeasuredBundlesCount = 10000;

        private readonly IRemoteResourceLastSessionCache _lastSessionCache;
        private readonly IRemoteResourceVerifier _remoteResourceVerifier;
        private readonly IRemoteResourceContentRegistrar _remoteResourceContentRegistrar;
        private readonly IRemoteResourceStorageExt _storage;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly IRemoteResourceBundlesCache _bundlesCache;
        private readonly IRemoteResourceInitializeSettings _initializeSettings;
        private readonly IErrorHandler _errorHandler;
        private readonly ICheckPackageFileSettings _checkPackageFileSettings;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;
        private readonly IOperationsPerformanceCollector _performanceCollector;
        private readonly IDefaultResourceMapProvider _defaultMapProvider;

        /// <summary>
        /// Replaced whenever InitializeCore reaches its end, including after cancellation, so
        /// callers read it after Initialize returns to get the figures of that run.
        /// </summary>
        public RemoteResourceDownloadStatistics Statistics { get; private set; }

        public RemoteResourceBundlesInitializer(IRemoteResourceLastSessionCache lastSessionCache,
            IRemoteResourceVerifier remoteResourceVerifier,
            IRemoteResourceContentRegistrar remoteResourceContentRegistrar,
            IRemoteResourceStorageExt storage,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IRemoteResourceBundlesCache bundlesCache,
            IRemoteResourceInitializeSettings initializeSettings,
            IErrorHandler errorHandler,
            ICheckPackageFileSettings checkPackageFileSettings,
            IRemoteResourceSynchronizationContext synchronizationContext,
            IOperationsPerformanceCollector performanceCollector,
            IDefaultResourceMapProvider defaultMapProvider)
        {
            _lastSessionCache = lastSessionCache;
            _remoteResourceVerifier = remoteResourceVerifier;
            _remoteResourceContentRegistrar = remoteResourceContentRegistrar;
            _storage = storage;
            _bundleRepository = bundleRepository;
            _bundlesCache = bundlesCache;
            _initializeSettings = initializeSettings;
            _errorHandler = errorHandler;
            _checkPackageFileSettings = checkPackageFileSettings;
            _synchronizationContext = synchronizationContext;
            _performanceCollector = performanceCollector;
            _defaultMapProvider = defaultMapProvider;
        }

        public IOperationResult Initialize(RemoteResourceBundle<string, RemoteResourcePackage>[] bundles, System.Threading.CancellationToken cancellation = default)
        {
            // The whole initialization, including cache reads, file checks, deletions and cache
            // writes, runs inside this scope, which is disposed even when InitializeCore throws.
            using (_synchronizationContext.CreateResources(-1))
            {
                return InitializeCore(bundles, cancellation);
            }
        }

        private IOperationResult InitializeCore(RemoteResourceBundle<string, RemoteResourcePackage>[] bundles, System.Threading.CancellationToken cancellation)
        {
            // Must run before GetCachedBundles, which reads every entry of this cache through
            // GetAll and merges it into the cached bundle data.
            _lastSessionCache.Initialize();

            // The forced size check is a one-shot request: it is read into a local for this run
            // and reset in the settings, so the next run falls back to the normal skip setting
            // unless something sets it again.
            bool forceCheckPackageSize = _checkPackageFileSettings.ForceCheckPackageSize;
            if (forceCheckPackageSize)
            {
                _checkPackageFileSettings.ForceCheckPackageSize = false;
            }

            // The set is copied before the setting is cleared, so this run still sees every
            // requested package. Lookups are ordinal and exact, and an empty setting causes no
            // write back.
            HashSet<string> forceCheckCrcPackages = new HashSet<string>(_checkPackageFileSettings.ForceCheckCrcPackages, StringComparer.Ordinal);
            if (forceCheckCrcPackages.Count > 0)
            {
                _checkPackageFileSettings.ForceCheckCrcPackages = Array.Empty<string>();
            }

            Log.Info("getting cached Packages");

            // If a bundle has empty resources this sorting doesn't really matter.
            // Hope bundles will rarely be empty.
            ComparableByResourceDeepestContentPathBundle[] sortedBundles = null;
            Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>> cachedBundlesData;
            RemoteResourceMap defaultMap;
            // The callback runs when the using block ends and times only the cache read, the sort
            // and the default map lookup. Example: 40 ms for 200 bundles reports 40 * 10000 / 200
            // = 2000.
            using (MeasurementHelper.Measure(elapsed =>
            {
                // Skips reporting when there are no bundles, which also avoids dividing by a zero
                // length.
                if (sortedBundles.IsNullOrEmpty())
                {
                    return;
                }
                _performanceCollector.CollectRemoteResourcesProcessed(
                    elapsed.TotalMilliseconds * MeasuredBundlesCount / sortedBundles.Length);
            }))
            {
                cachedBundlesData = GetCachedBundles();
                sortedBundles = GetSortedBundles(bundles);
                defaultMap = _defaultMapProvider.Get();
            }

            IOperationResult operation = OperationResult.Completed;

            int countOfAssets = 0;
            int countOfBundles = 0;
            int totalSize = 0;

            CheckPackagesContext checkPackagesContext = new CheckPackagesContext();
            // Package ids from the default map. Packages listed here are never unregistered
            // through the registrar below, and TryInitializeBundle accepts them without version,
            // size or CRC checks.
            HashSet<string> defaultBundleIds = new HashSet<string>(defaultMap.Packages.Select(config => config.Id),
                StringComparer.Ordinal);
            foreach (var sortedBundle in sortedBundles)
            {
                // Checked once per bundle. Bundles already processed keep their registrations, and
                // the persistence steps after the loop are skipped.
                if (cancellation.IsCancellationRequested)
                {
                    operation = OperationResult.Cancelled;
                    break;
                }

                RemoteResourceBundle<string, RemoteResourcePackage> bundle = sortedBundle.Bundle;

                bool isInitialized;
                // A bundle counts as initialized only if a cached bundle with the same Id exists
                // and all its packages line up.
                if (cachedBundlesData.TryGetValue(bundle.Id, out RemoteResourceBundle<string, RemoteResourcePackage> cachedBundle))
                {
                    isInitialized = TryInitializeBundle(bundle, cachedBundle, forceCheckPackageSize, forceCheckCrcPackages, defaultBundleIds, checkPackagesContext);
                    // Removed whether or not initialization succeeded, so CleanUp deletes files
                    // only for cached bundles that have no counterpart in the new list. Files of
                    // failed packages are already removed inside TryInitializeBundle.
                    cachedBundlesData.Remove(bundle.Id);
                }
                else
                {
                    // A bundle unknown to both caches is not counted and its packages are not
                    // registered here.
                    isInitialized = false;
                }

                if (isInitialized)
                {
                    countOfBundles += 1;
                    try
                    {
                        // The size and asset totals include default-map packages even though only
                        // the other packages are registered.
                        foreach (RemoteResourcePackage package in bundle.Resources)
                        {
                            if (!defaultBundleIds.Contains(package.BundleId))
                            {
                                _remoteResourceContentRegistrar.Register(package);
                            }
                            totalSize += package.Size;
                            countOfAssets++;
                        }
                    }
                    catch (InvalidOperationException e)
                    {
                        // Zeroing Size and Offset on every package of the bundle marks the cached
                        // placement as unusable. The bundle stays counted in countOfBundles, and
                        // packages handled before the failure stay in the asset and size totals.
                        foreach (RemoteResourcePackage package in bundle.Resources)
                        {
                            package.Size = 0;
                            package.Offset = 0;
                        }
                        _errorHandler.Handle(new ReportableError(15006, "Can not find file. But by settings it was downloaded", e));
                        Log.Warn("Can not find file. But by settings it was downloaded", e);
                    }
                }
            }

            HandleCheckErrors(checkPackagesContext);

            Log.Info("Packages initialized");

            // Cache writes happen only on a full pass. A cancelled run leaves the previous bundle
            // cache, the last-session cache and the leftover files untouched.
            if (!cancellation.IsCancellationRequested)
            {
                // Cleanup runs before the new bundles are stored, deleting files of cached bundles
                // no longer present and of last-session entries that matched no new bundle.
                CleanUp(cachedBundlesData);
                _bundleRepository.AddBundles(bundles);
                _lastSessionCache.Clear();

                using (StopwatchHelper.Profile("Bundles writing to cache"))
                {
                    _bundlesCache.Set(bundles);
                }
            }
            Log.Info("Packages cache updated");

            Statistics = new RemoteResourceDownloadStatistics(countOfBundles, countOfAssets, totalSize);

            // Checked again because cancellation can arrive after the loop has finished, and the
            // result must then still report Cancelled.
            if (cancellation.IsCancellationRequested)
            {
                operation = OperationResult.Cancelled;
            }

            return operation;
        }

        /// <summary>
        /// Wraps each bundle in a comparable struct and sorts ascending, so bundles whose
        /// shallowest resource path has the fewest '/' characters come first. Array.Sort is not
        /// stable, so equal depths may swap places.
        /// </summary>
        private static ComparableByResourceDeepestContentPathBundle[] GetSortedBundles(RemoteResourceBundle<string, RemoteResourcePackage>[] bundles)
        {
            ComparableByResourceDeepestContentPathBundle[] result = new ComparableByResourceDeepestContentPathBundle[bundles.Length];
            for (int i = 0; i < bundles.Length; i++)
            {
                result[i] = new ComparableByResourceDeepestContentPathBundle(bundles[i]);
            }
            Array.Sort(result);

            return result;
        }

        /// <summary>
        /// Builds the lookup of previously known bundles by Id from the persistent bundle cache. It
        /// then overlays the last-session cache, whose per-bundle package lists replace the cached
        /// lists entirely.
        /// </summary>
        private Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>> GetCachedBundles()
        {
            RemoteResourceBundle<string, RemoteResourcePackage>[] cachedBundles;
            using (StopwatchHelper.Profile("Bundles reading from cache"))
            {
                cachedBundles = _bundlesCache.Get();
            }
            Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>> cachedBundlesData = new Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>>(cachedBundles.Length);

            foreach (var bundle in cachedBundles)
            {
                // The indexer is used instead of Add, so a duplicate Id in the cache does not
                // throw and the later bundle wins.
                cachedBundlesData[bundle.Id] = bundle;
            }

            // Adds cached packages to current bundles
            foreach (var kvp in _lastSessionCache.GetAll())
            {
                string cachedBundleId = kvp.Key;
                var cachedPackages = kvp.Value;

                // An existing cached bundle has its package list emptied and refilled with the
                // last-session packages. An Id known only to the last-session cache gets a new
                // bundle holding just those packages.
                if (cachedBundlesData.TryGetValue(cachedBundleId, out RemoteResourceBundle<string, RemoteResourcePackage> existed))
                {
                    // We do not have enough information to merge package info
                    existed.Resources.Clear();
                }
                else
                {
                    existed = new RemoteResourceBundle<string, RemoteResourcePackage>();
                    existed.Id = cachedBundleId;
                    cachedBundlesData[cachedBundleId] = existed;
                }

                existed.Resources.AddRange(cachedPackages);
            }

            return cachedBundlesData;
        }

        /// <summary>
        /// Accepts a bundle only when each cached package has a matching new package, by the
        /// package BundleId, that passes the checks, and each new package has a cached match.
        /// Example: new {a, b} and cached {a, c} with a passing gives a kept, c deleted as
        /// unmatched, b left over, and the result false.
        /// </summary>
        private bool TryInitializeBundle(RemoteResourceBundle<string, RemoteResourcePackage> bundle,
            RemoteResourceBundle<string, RemoteResourcePackage> cachedBundle,
            bool forceCheckPackageSize,
            HashSet<string> forceCheckCrcPackages,
            HashSet<string> defaultPackageIds,
            CheckPackagesContext checkPackagesContext)
        {
            bool result = true;

            // ToDictionary throws ArgumentException if two packages in the new bundle share a
            // BundleId.
            var bundlePackages = bundle.Resources.ToDictionary(p => p.BundleId, p => p);

            foreach (RemoteResourcePackage cachedPackage in cachedBundle.Resources)
            {
                bool check = false;
                string bundleId = cachedPackage.BundleId;

                if (bundlePackages.TryGetValue(bundleId, out RemoteResourcePackage package))
                {
                    // Removing matched entries leaves only the new packages without a cached
                    // counterpart, which are checked after the loop.
                    bundlePackages.Remove(bundleId);
                    bool isForceCheckCrc = forceCheckCrcPackages.Contains(bundleId);
                    // Default-map packages short-circuit the check, so CheckPackage and its
                    // storage access run only for the other packages.
                    check = defaultPackageIds.Contains(bundleId)
                            || CheckPackage(cachedPackage, package, forceCheckPackageSize, isForceCheckCrc, checkPackagesContext) == PackageDifference.None;
                    // A passing package inherits the cached file placement and version. This
                    // happens even when another package later makes the whole bundle fail.
                    if (check)
                    {
                        package.Size = cachedPackage.Size;
                        package.Offset = cachedPackage.Offset;
                        package.Version = cachedPackage.Version;
                    }

                    result &= check;
                }
                else
                {
                    result = false;
                }

                // Any cached package that is unmatched or fails a check has its file deleted right
                // away, independent of the overall result.
                if (!check)
                {
                    Remove(cachedPackage);
                }
            }

            // Leftover new packages have nothing on disk yet, so the bundle cannot be treated as
            // initialized.
            result &= bundlePackages.Count == 0;

            return result;
        }

        /// <summary>
        /// Reason a cached package was rejected. Only None means accepted; the others are returned
        /// by CheckPackage but only compared against None here.
        /// </summary>
        private enum PackageDifference
        {
            None,
            Version,
            NotDownloaded,
            Size,
            Crc
        }

        /// <summary>
        /// Checks run cheapest first and stop at the first mismatch: ordinal version equality, the
        /// downloaded flag, the file size in storage, then CRC verification. Size and CRC are not
        /// examined for a package whose version differs.
        /// </summary>
        private PackageDifference CheckPackage(RemoteResourcePackage cachedPackage, RemoteResourcePackage package,
            bool forceCheckPackageSize, bool forceCheckCrc, CheckPackagesContext checkPackagesContext)
        {
            if (!string.Equals(cachedPackage.Version, package.Version, StringComparison.Ordinal))
            {
                return PackageDifference.Version;
            }

            if (!cachedPackage.IsDownloaded)
            {
                return PackageDifference.NotDownloaded;
            }

            if (!CheckPackageSize(cachedPackage, forceCheckPackageSize, checkPackagesContext))
            {
                return PackageDifference.Size;
            }

            if (!CheckPackageCrc(cachedPackage, forceCheckCrc))
            {
                return PackageDifference.Crc;
            }

            return PackageDifference.None;
        }

        /// <summary>
        /// Unless forced, the SkipPackageExistVerification setting skips the storage check.
        /// Otherwise the recorded size must equal the stored file size exactly, and a mismatch is
        /// logged and recorded for the aggregated report.
        /// </summary>
        private bool CheckPackageSize(RemoteResourcePackage package, bool forceCheck, CheckPackagesContext checkPackagesContext)
        {
            if (!forceCheck && _initializeSettings.SkipPackageExistVerification)
            {
                return true;
            }

            if (package.Size == _storage.GetFileSize(package.FileName))
            {
                return true;
            }

            // A size mismatch is split into two categories: the file exists with the wrong length,
            // or the file is missing.
            if (_storage.IsFileExist(package.FileName))
            {
                checkPackagesContext.WrongSizeBundles.Add(package.BundleId);
                Log.Warn($"Package [{package.BundleId}] has wrong size");
            }
            else
            {
                checkPackagesContext.RemovedBundles.Add(package.BundleId);
                Log.Warn($"Package [{package.BundleId}] is removed");
            }

            return false;
        }

        /// <summary>
        /// Unless forced for this package, the SkipHeaderVerification setting accepts it without
        /// calling the verifier.
        /// </summary>
        private bool CheckPackageCrc(RemoteResourcePackage package, bool forceCheck)
        {
            if (!forceCheck && _initializeSettings.SkipHeaderVerification)
            {
                return true;
            }

            if (_remoteResourceVerifier.Verify(package, false))
            {
                return true;
            }

            Log.Warn($"Package [{package.BundleId}] has wrong crc");
            return false;
        }

        /// <summary>
        /// Sends at most one report per category, holding the full count and the first five ids.
        /// Example: seven wrong-size packages produce a message like "[7] packages [a,b,c,d,e] have
        /// wrong size".
        /// </summary>
        private void HandleCheckErrors(CheckPackagesContext checkPackagesContext)
        {
            string errorMessage;
            if (checkPackagesContext.WrongSizeBundles.Any())
            {
                errorMessage = $"[{checkPackagesContext.WrongSizeBundles.Count}] packages [{string.Join(",", checkPackagesContext.WrongSizeBundles.Take(5))}] have wrong size";
                _errorHandler.Handle(new ReportableError(100001, errorMessage, null));
            }

            if (checkPackagesContext.RemovedBundles.Any())
            {
                errorMessage = $"[{checkPackagesContext.RemovedBundles.Count}] packages [{string.Join(",", checkPackagesContext.RemovedBundles.Take(5))}] are removed";
                _errorHandler.Handle(new ReportableError(100002, errorMessage, null));
            }
        }

        /// <summary>
        /// Receives the cached bundle data after InitializeCore has removed every Id matched by a
        /// new bundle, so only stale entries remain here.
        /// </summary>
        private void CleanUp(Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>> bundles)
        {
            foreach (var bundle in bundles.Values)
            {
                foreach (RemoteResourcePackage package in bundle.Resources)
                {
                    Remove(package);
                }
            }
        }

        /// <summary>
        /// Only ArgumentException is caught and reported, so processing continues with the next
        /// file. Any other exception from DeleteFile propagates out of the initialization.
        /// </summary>
        private void Remove(RemoteResourcePackage package)
        {
            try
            {
                _storage.DeleteFile(package.FileName);
            }
            catch (ArgumentException e)
            {
                _errorHandler.Handle(new ReportableError(100003, "Remove file failed. FileName: " + package.FileName + ", BundleId:" + package.BundleId, e));
            }
        }

        /// <summary>
        /// An optimization structure to being able to sort a remote resource bundles collection
        /// by minimum count of '/' symbols in the resource paths of the bundle.
        /// </summary>
        private readonly struct ComparableByResourceDeepestContentPathBundle : IComparable<ComparableByResourceDeepestContentPathBundle>
        {
            private readonly int _slashCount;
            public readonly RemoteResourceBundle<string, RemoteResourcePackage> Bundle;

            public ComparableByResourceDeepestContentPathBundle(RemoteResourceBundle<string, RemoteResourcePackage> bundle)
            {
                Bundle = bundle;
                // Starting from int.MaxValue means a bundle without resources sorts after every
                // bundle that has resources.
                _slashCount = int.MaxValue;

                foreach (RemoteResourcePackage resource in Bundle.Resources)
                {
                    int localSlashCount = 0;

                    string contentPath = resource.ContentPath;
                    for (int i = 0; i < contentPath.Length; i++)
                    {
                        char ch = contentPath[i];
                        if (ch == '/')
                        {
                            localSlashCount++;
                        }
                    }

                    // Keeps the smallest slash count among the bundle's resources. Example: paths
                    // "a/b/c" (2) and "x" (0) give 0.
                    _slashCount = Math.Min(_slashCount, localSlashCount);
                }
            }

            public int CompareTo(ComparableByResourceDeepestContentPathBundle other)
            {
                // Ascending comparison on the minimum slash count, which puts shallow bundles
                // first.
                return _slashCount.CompareTo(other._slashCount);
            }
        }

        /// <summary>
        /// Collects package BundleIds that failed the size check across all bundles of one run, so
        /// HandleCheckErrors can send one aggregated report per category.
        /// </summary>
        private sealed class CheckPackagesContext
        {
            public IList<string> WrongSizeBundles = new List<string>();
            public IList<string> RemovedBundles = new List<string>();
        }
    }
}
