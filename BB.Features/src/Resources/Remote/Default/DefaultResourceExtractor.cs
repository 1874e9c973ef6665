/*
 * Copies the default resource packages listed in the default map from the app's asset storage into
 * the packages directory, then records them in the last session cache. Packages are built from the
 * map's configurations first, and each one's FileName supplies both the asset path and the target
 * path. The cache gets the whole list in one update after all copies finish, so an exception in
 * any copy stops the run before the cache is updated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote.BundleGenerators;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Models;
using Core.Storage;
using Monosyne.Storage;
using XLog;
using Path = System.IO.Path;

namespace BB.Features.Resources.Remote.Default
{
    internal sealed class DefaultResourceExtractor : IDefaultResourceExtractor
    {
        private static readonly Logger Log 
            = LogManager.Default.GetLogger(nameof(DefaultResourceExtractor));
        
        /// <summary>
        /// Root under which each package's relative directory is created.
        /// </summary>
        private readonly IDirectory _packagesDirectory;
        private readonly IPackagePathResolver _pathResolver;
        private readonly IRemoteResourceUriResolver _uriResolver;
        private readonly IDefaultResourceMapProvider _defaultMapProvider;
        private readonly IRemoteResourceBundleIdGenerator _bundleIdGenerator;
        private readonly IRemoteResourceLastSessionCache _lastSessionCache;

        public DefaultResourceExtractor(IDirectory packagesDirectory, 
            IRemoteResourceUriResolver uriResolver,
            IPackagePathResolver pathResolver, 
            IDefaultResourceMapProvider defaultMapProvider,
            IRemoteResourceBundleIdGenerator bundleIdGenerator, 
            IRemoteResourceLastSessionCache lastSessionCache)
        {
            _packagesDirectory = packagesDirectory;
            _pathResolver = pathResolver;
            _uriResolver = uriResolver;
            _defaultMapProvider = defaultMapProvider;
            _bundleIdGenerator = bundleIdGenerator;
            _lastSessionCache = lastSessionCache;
        }

        public void Extract(IFileStorage fileStorage)
        {
            var stopwatch = Stopwatch.StartNew() ;
            var defaultMap = _defaultMapProvider.Get();
            var packages = GetDefaultPackages(defaultMap);

            var extractedCount = 0;
            foreach (var package in packages)
            {
                var bundleId = package.BundleId;
                Log.Debug($"Extracting '{bundleId}'...");
                var filePath = package.FileName;
                // The package's FileName is a relative path. Its directory part becomes a
                // subdirectory of the packages directory, and its file name becomes the target
                // file.
                var directoryPath = Path.GetDirectoryName(filePath);
                
                var dir = _packagesDirectory.Subdirectory(directoryPath);
                if (!dir.Exists)
                {
                    dir.Create();
                }

                var file = dir.File(Path.GetFileName(filePath));
                
                //copy the resource from the assets to the destination
                var assetPath = "assets/" + filePath;
                using (var sourceStream = fileStorage.OpenStream(assetPath))
                using (var targetStream = file.Open(XFileMode.OpenOrCreate))
                {
                    sourceStream.CopyTo(targetStream);
                    // OpenOrCreate keeps the bytes of an older, longer file past the copied data,
                    // and cutting the length at the current position drops them. Size then records
                    // the copied byte count, cast to int.
                    targetStream.SetLength(targetStream.Position);
                    package.Size = (int)targetStream.Length;
                    package.Offset = (int)targetStream.Position;
                    extractedCount++;
                }
                Log.Debug($"Extracted '{bundleId}'");
            }
            
            // The cache update comes after the loop, so it sees only fully copied packages with
            // their Size set.
            _lastSessionCache.Update(packages);
            
            Log.InfoFormat("Extracting default packages completed in '{0}' ms, extracted '{1}' packages", 
                stopwatch.ElapsedMilliseconds, extractedCount);
        }
        
        private List<RemoteResourcePackage> GetDefaultPackages(RemoteResourceMap map)
        {
            var packages 
                = new List<RemoteResourcePackage>(map.Packages.Length);

            foreach (var packageConfig in map.Packages)
            {
                var bundleId = packageConfig.Id;
                // Each package gets the URI and path resolver methods, its id from the map, a
                // bundle id generated from that id, and the map's version. No file is touched at
                // this stage.
                var package = new RemoteResourcePackage(_uriResolver.ResolveResource, 
                    _pathResolver.GetRelativePath)
                {
                    BundleId = bundleId,
                    ResourceBundleId = _bundleIdGenerator.GenerateBundleId(bundleId),
                    Version = packageConfig.Version
                };
                packages.Add(package);
            }

            return packages;
        }
    }
}
