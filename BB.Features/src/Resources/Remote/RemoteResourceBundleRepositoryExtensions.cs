/*
 * Removes bundles from a repository by reading every bundle, filtering out the ones to drop and
 * writing the rest back with SetBundles. Both public overloads share InternalRemove and differ
 * only in the filter they pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    public static class RemoteResourceBundleRepositoryExtensions
    {
        public static void Remove(this RemoteResourceBundleRepository<string, RemoteResourcePackage> repository, IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>> bundles)
        {
            InternalRemove(repository, allBundles =>
            {
                // Except uses default equality and also yields each remaining bundle only once, so
                // duplicates left in the repository collapse to one.
                var except = allBundles.Except(bundles);

                return except;
            });
        }

        public static void Remove(this RemoteResourceBundleRepository<string, RemoteResourcePackage> repository, RemoteResourceBundle<string, RemoteResourcePackage> bundle)
        {
            InternalRemove(repository, allBundles =>
            {
                // Where with != compares using the bundle type's inequality operator and keeps
                // duplicates among the bundles that remain.
                var except = allBundles.Where(b => b != bundle);

                return except;
            });
        }

        private static void InternalRemove(RemoteResourceBundleRepository<string, RemoteResourcePackage> repository, Func<IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>>, IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>>> filter)
        {
            var all = repository.GetAll<RemoteResourceBundle<string, RemoteResourcePackage>>();

            // ToArray runs the lazy filter over the bundles read above before SetBundles replaces
            // the repository's contents.
            var filtered = filter.Invoke(all).ToArray();

            repository.SetBundles(filtered);
        }
    }
}
