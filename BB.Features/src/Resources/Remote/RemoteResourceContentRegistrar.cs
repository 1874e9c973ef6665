/*
 * Adds downloaded remote packages to the dynamic content system and removes them again. Register
 * builds a binary content manager over a sub-storage named after the package's content path. It
 * registers that manager under the same path and raises PackageRegistered with the bundle id.
 * IsRegistered and the duplicate check both ask the content provider about that path. Unregister
 * hands its removal to the thread environment's Marshal. The root file storage is created in the
 * constructor over the remote assets directory and released in Dispose.
 */
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core.Storage;
using Monosyne.Content;
using Monosyne.Storage;
using Monosyne.Threading;
using XLog;
using System.Diagnostics;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceContentRegistrar : IRemoteResourceContentRegistrar
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("RemoteResourceContentRegistrar");

        private readonly IFileStorage               _rootStorage;
        private readonly IContentBuilder            _contentBuilder;
        private readonly IContentProvider           _contentProvider;
        private readonly IDymanicContentRegistrar   _dynamicContentRegistrar;
        private readonly RemoteResourceEventAggregator _eventAggregator;
        private readonly IThreadEnvironment         _threadEnvironment;


        public RemoteResourceContentRegistrar(
            IContentProvider            contentProvider,
            IDirectory                  remoteAssetsDirectory,
            IContentBuilder             contentBuilder,
            IDymanicContentRegistrar    dynamicContentRegistrar,
            RemoteResourceEventAggregator eventAggregator,
            IThreadEnvironment          threadEnvironment)
        {
            _contentProvider         = contentProvider;
            _dynamicContentRegistrar = dynamicContentRegistrar;
            _eventAggregator         = eventAggregator;
            _threadEnvironment       = threadEnvironment;
            _contentBuilder          = contentBuilder;
            // The registrar owns this storage: it is built here rather than injected, and Dispose
            // releases it.
            _rootStorage             = new FileStorage(remoteAssetsDirectory.Path);
        }




        //IRemoteResourceContentRegistrar

        public void Register(RemoteResourcePackage package)
        {
            string packageId    = package.ContentPath;
            string bundleId     = package.BundleId;

            // A package already known to the content provider is left as it is: a warning is
            // logged, an attached debugger breaks, and no event is raised.
            if (_contentProvider.Contains(packageId)) {
                Log.Warn("Package [" + bundleId + "] has already existed in the content provider.");
                if (Debugger.IsAttached) {
                    Debugger.Break();
                }

                return;
            }

            IFileStorage contentStorage = _rootStorage.CreateSubStorage(packageId);
            IHierarchicContentManager subManager = _contentBuilder.BuildBinary(contentStorage, _rootStorage.RootDirectory, package.FileName);
            // The registrar's hash code is logged as an object id, so register and unregister
            // entries can be matched to the same registrar instance.
            Log.InfoFormat("Register '{0}' with object id: {1}", packageId, _dynamicContentRegistrar.GetHashCode());
            _dynamicContentRegistrar.RegisterContent(packageId, subManager, false);

            // The event is raised only after RegisterContent returns, so listeners are notified
            // once the package has been handed to the registrar.
            _eventAggregator.PackageRegistered.Raise(bundleId);
        }


        public void Unregister(RemoteResourcePackage package)
        {
            // The content path is read before marshalling, so the deferred action captures only
            // the string, not the package.
            string packageId = package.ContentPath;
            // Unlike Register, which runs on the caller's thread, removal goes through Marshal and
            // may therefore take effect after this method returns.
            _threadEnvironment.Marshal(() => {
                Log.InfoFormat("Unregister '{0}' with object id: {1}", packageId, _dynamicContentRegistrar.GetHashCode());
                _dynamicContentRegistrar.UnregisterContent(packageId, false);
            });
        }


        public bool IsRegistered(RemoteResourcePackage package)
        {
            return _contentProvider.Contains(package.ContentPath);
        }


        public void Dispose()
        {
            _rootStorage.Dispose();
        }
    }
}
