/*
 * Fluent builder that collects RemoteResourcePackage entries for a single bundle id and turns them
 * into a RemoteResourceBundle. A package can be added ready-made, or built from a package id and
 * version. Built packages receive the builder's bundle id and the two resolver delegates given to
 * the constructor. Each With method checks its input and returns the same builder, so calls can be
 * chained. Build needs at least one package.
 */
using System;
using System.Collections.Generic;
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceBundleBuilder
    {
        private readonly string _bundleId;
        private readonly List<RemoteResourcePackage> _packages;

        /// <summary>
        /// The two delegates are stored without checks and handed unchanged to every package that
        /// WithPackage(packageId, version) creates.
        /// </summary>
        private readonly Func<string, string, string, string> _resolveUriCachedDelegate;
        private readonly Func<string, string> _resolveRelativePathDelegate;

        public RemoteResourceBundleBuilder(string bundleId, Func<string, string, string, string> resolveUriCachedDelegate, Func<string, string> resolveRelativePathDelegate)
        {
            // Both a null and an empty id throw ArgumentNullException.
            if (string.IsNullOrEmpty(bundleId))
            {
                throw new ArgumentNullException(nameof(bundleId));
            }

            _bundleId = bundleId;
            _resolveUriCachedDelegate = resolveUriCachedDelegate;
            _resolveRelativePathDelegate = resolveRelativePathDelegate;

            _packages = new List<RemoteResourcePackage>();
        }

        public RemoteResourceBundleBuilder WithPackage(string packageId, string version)
        {
            if (string.IsNullOrEmpty(packageId))
            {
                throw new ArgumentNullException(nameof(packageId));
            }

            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentNullException(nameof(version));
            }

            // On the new package, BundleId holds the package id, while ResourceBundleId holds the
            // builder's own bundle id.
            _packages.Add(new RemoteResourcePackage(_resolveUriCachedDelegate, _resolveRelativePathDelegate)
            {
                ResourceBundleId = _bundleId,
                Version = version,
                BundleId = packageId
            });

            return this;
        }

        public RemoteResourceBundleBuilder WithPackage(RemoteResourcePackage package)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            _packages.Add(package);

            return this;
        }

        /// <summary>
        /// Entries are appended as given, in list order, after any packages added earlier.
        /// </summary>
        public RemoteResourceBundleBuilder WithPackages(List<RemoteResourcePackage> packages)
        {
            if (packages == null)
            {
                throw new ArgumentNullException(nameof(packages));
            }

            _packages.AddRange(packages);

            return this;
        }

        /// <summary>
        /// The builder keeps its list, so each call to Build creates a new bundle that holds the
        /// same package instances. For example, adding two packages and calling Build twice gives
        /// two bundles with those same two packages.
        /// </summary>
        public RemoteResourceBundle<string, RemoteResourcePackage> Build()
        {
            if (_packages.Count == 0)
            {
                throw new InvalidOperationException("Resource bundle must have 1 or more packages");
            }

            var bundle = new RemoteResourceBundle<string, RemoteResourcePackage>
            {
                Id = _bundleId
            };

            // Packages go into the bundle in the order they were added.
            foreach (var package in _packages)
            {
                bundle.Resources.Add(package);
            }

            return bundle;
        }
    }
}
