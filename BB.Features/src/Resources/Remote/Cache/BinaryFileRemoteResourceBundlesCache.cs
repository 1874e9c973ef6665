/*
 * Presents the flat package cache as bundles. Get groups every cached package by its
 * ResourceBundleId into one bundle per distinct id, and Set flattens the bundles back into one
 * package list for the package cache. Only Id and Resources survive a round trip, so a bundle with
 * no packages comes back as nothing.
 */
using System.Linq;
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Resources.Remote.Cache
{
    internal class BinaryFileRemoteResourceBundlesCache : IRemoteResourceBundlesCache
    {
        private readonly IRemoteResourcePackagesCache _packagesCache;

        public BinaryFileRemoteResourceBundlesCache(IRemoteResourcePackagesCache packagesCache)
        {
            _packagesCache = packagesCache;
        }
        
        public RemoteResourceBundle<string, RemoteResourcePackage>[] Get()
        {
            var bundles = new System.Collections.Generic.Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>>();
            foreach (var package in _packagesCache.Get())
            {
                // The first package seen with a bundle id creates that bundle, and later packages
                // with the same id join it. For example, packages with ids A, B, A give two
                // bundles, and A holds two packages.
                if (!bundles.TryGetValue(package.ResourceBundleId, out var bundle))
                {
                    bundle = new RemoteResourceBundle<string, RemoteResourcePackage>
                    {
                        Id = package.ResourceBundleId
                    };
                    bundles[package.ResourceBundleId] = bundle;
                }
                bundle.Resources.Add(package);
            }
            
            return bundles.Values.ToArray();
        }
        
        public void Set(RemoteResourceBundle<string, RemoteResourcePackage>[] bundles)
        {
            var packages = bundles
                .SelectMany(bundle => bundle.Resources)
                .ToList();
            _packagesCache.Set(packages);
        }
    }
}
