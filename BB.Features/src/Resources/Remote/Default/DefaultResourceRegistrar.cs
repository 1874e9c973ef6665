/*
 * Registers the default resource packages from the default map with the dynamic content system,
 * reading them from asset storage. Each map entry's id becomes a relative content path, and paths
 * the content provider already contains are skipped. Every remaining path gets a binary package
 * built from its own sub-storage and is registered under that path.
 */
using System;
using System.Linq;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core.Storage;
using Monosyne.Content;
using Monosyne.Storage;

namespace BB.Features.Resources.Remote.Default
{
    internal sealed class DefaultResourceRegistrar : IDefaultResourceRegistrar
    {
        private readonly IContentBuilder _contentBuilder;
        private readonly IDymanicContentRegistrar _dynamicContentRegistrar;
        private readonly IDefaultResourceMapProvider _defaultMapProvider;
        private readonly IPackagePathResolver _packagePathResolver;
        private readonly Func<IFileStorage> _assetStorageFactory;
        private readonly IContentProvider _contentProvider;

        public DefaultResourceRegistrar(IContentBuilder contentBuilder, 
            IDymanicContentRegistrar dynamicContentRegistrar, 
            IDefaultResourceMapProvider defaultMapProvider,
            IPackagePathResolver packagePathResolver,
            IContentProvider contentProvider,
            Func<IFileStorage> assetStorageFactory)
        {
            _contentBuilder = contentBuilder;
            _dynamicContentRegistrar = dynamicContentRegistrar;
            _defaultMapProvider = defaultMapProvider;
            _packagePathResolver = packagePathResolver;
            _assetStorageFactory = assetStorageFactory;
            _contentProvider = contentProvider;
        }

        public void Register()
        {
            var map = _defaultMapProvider.Get();
            
            // The query is lazy: path resolution and the Contains check run item by item during
            // the foreach below, after the asset storage has been opened.
            var packagePaths = map.Packages.Select((RemoteResourcePackageConfiguration config) =>
            {
                return _packagePathResolver.GetRelativePath(config.Id);
            }).Where(path => !_contentProvider.Contains(path));
            
            using var assetStorage = _assetStorageFactory();
            foreach (var packagePath in packagePaths)
            {
                RegisterPackage(_contentBuilder, assetStorage, packagePath);
            }
        }
        
        private void RegisterPackage(IContentBuilder contentBuilder, 
            IFileStorage storage, string contentPath)
        {
            var subStorage = storage.CreateSubStorage(contentPath);
            // The sub-storage scoped to the content path supplies the package files, the outer
            // storage's root directory is passed alongside it, and 'package.bip' names the package
            // to build.
            var package = contentBuilder.BuildBinary(subStorage, storage.RootDirectory, "package.bip");
            _dynamicContentRegistrar.RegisterContent(contentPath, package, true);
        }
    }
}
