/*
 * Applies a batch of added, updated and removed resource packages, keyed by bundle id, to the
 * shared bundle repository. Add creates any missing bundle and appends packages to it. Update
 * overwrites packages inside bundles that already exist. Remove hands each package to the
 * operation scheduler, which may finish the removal later, and then drops bundles that are already
 * empty. Update and Remove skip ids that have no bundle in the repository, so only Add can create
 * a bundle.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;
using System;
using System.Collections.Generic;
using XLog;

namespace BB.Features.Resources.Remote.Update
{
    internal sealed class RemoteResourceChangeProcessor : IRemoteResourceChangeProcessor
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceChangeProcessor));

        private readonly IRemoteResourceOperationScheduler _operationScheduler;

        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;

        public RemoteResourceChangeProcessor(
            IRemoteResourceOperationScheduler operationScheduler,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository)
        {
            _operationScheduler = operationScheduler;
            _bundleRepository = bundleRepository;
        }

        /// <summary>
        /// Packages are not checked for duplicates. AddRange appends every package in the list, so
        /// a package already in the bundle ends up in it twice.
        /// </summary>
        public void Add(IDictionary<string, IList<RemoteResourcePackage>> bundles)
        {
            foreach (var pair in bundles)
            {
                var bundleId = pair.Key;
                var bundle = GetOrAddBundle(bundleId);

                Log.InfoFormat("Adding new packages into the bundle '{0}'", bundleId);

                bundle.Resources.AddRange(pair.Value);
            }
        }

        public void Update(IDictionary<string, IList<RemoteResourcePackage>> bundles)
        {
            foreach (var pair in bundles)
            {
                var bundleId = pair.Key;
                var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);

                if (bundle == null)
                {
                    continue;
                }

                foreach (var package in pair.Value)
                {
                    Log.InfoFormat("Updating '{0}'", package.ContentPath);

                    ReplacePackage(bundle, package);
                }
            }
        }

        /// <summary>
        /// Empty bundles are collected during the loop and removed from the repository in one call
        /// after it.
        /// </summary>
        public void Remove(IDictionary<string, IList<RemoteResourcePackage>> bundles)
        {
            var emptyBundles = new List<RemoteResourceBundle<string, RemoteResourcePackage>>();

            foreach (var pair in bundles)
            {
                var bundleId = pair.Key;
                var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);

                if (bundle == null)
                {
                    continue;
                }

                foreach (var package in pair.Value)
                {
                    Log.InfoFormat("Removing '{0}'", package.ContentPath);

                    _operationScheduler.ScheduleRemove(package, bundle);
                }

                // The count is read right after scheduling. A removal that the scheduler marshals
                // may not have run yet, which leaves its bundle non-empty here. On that path the
                // scheduler removes the bundle itself once it empties.
                if (bundle.Resources.Count == 0)
                {
                    emptyBundles.Add(bundle);
                }
            }

            if (emptyBundles.Count > 0)
            {
                _bundleRepository.Remove(emptyBundles);
            }
        }

        /// <summary>
        /// Returns the stored bundle for the id. Otherwise it creates an empty bundle with that id,
        /// passes it to AddBundles and returns that new object, so the caller's AddRange fills the
        /// bundle that was just added.
        /// </summary>
        private RemoteResourceBundle<string, RemoteResourcePackage> GetOrAddBundle(string bundleId)
        {
            var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);

            if (bundle == null)
            {
                bundle = new RemoteResourceBundle<string, RemoteResourcePackage>
                {
                    Id = bundleId
                };

                _bundleRepository.AddBundles(bundle);
            }

            return bundle;
        }

        /// <summary>
        /// Finds the first resource whose BundleId equals the new package's BundleId (ordinal,
        /// case-sensitive) and overwrites that slot. If nothing matches, the list is left unchanged
        /// and the package is not added.
        /// </summary>
        private static void ReplacePackage(RemoteResourceBundle<string, RemoteResourcePackage> bundle,
            RemoteResourcePackage package)
        {
            var resources = bundle.Resources;
            var index = resources.FindIndex(p => p.BundleId.Equals(package.BundleId, StringComparison.Ordinal));

            if (index != -1)
            {
                resources[index] = package;
            }
        }
    }
}
