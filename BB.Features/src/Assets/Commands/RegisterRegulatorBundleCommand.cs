/*
 * Makes sure the bundle repository holds a bundle for a regulator asset. When no bundle with the
 * asset's BundleId exists yet, it adds a single-package bundle that points at the asset's resolved
 * package URI. Repeat calls with the same BundleId find the existing bundle and add nothing.
 */
using BB.Features.Assets.Models;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update;
using RemoteResources;

namespace BB.Features.Assets.Commands
{
    internal class RegisterRegulatorBundleCommand : IRegisterRegulatorBundleCommand
    {
        public RegisterRegulatorBundleCommand( RemoteResourceBundleRepository< string, RemoteResourcePackage > bundleRepository,
                                               IRemoteResourceSynchronizationContext synchronizationContext,
                                               IRemoteResourceUriResolver remoteResourceUriResolver )
        {
            _bundleRepository = bundleRepository;
            _synchronizationContext = synchronizationContext;
            _remoteResourceUriResolver = remoteResourceUriResolver;
        }
        
        public void Execute( RegulatorAssetModel assetModel )
        {
            var bundleId = assetModel.BundleId;
            // Both the lookup and the add run inside the scope returned by CreateResources. The
            // using block disposes that scope even if either step throws.
            using ( _synchronizationContext.CreateResources() )
            {
                var bundle = _bundleRepository.Get<RemoteResourceBundle< string, RemoteResourcePackage >>( bundleId );
                if ( bundle == null )
                {
                    // The URI is resolved once from the asset's Id and Revision. The lambda below
                    // captures it, ignores its own arguments, and returns this URI for every
                    // package.
                    var assetUri = _remoteResourceUriResolver.ResolveResource( assetModel.Id, assetModel.Revision, "package.bip" );
                    
                    var builder = new RemoteResourceBundleBuilder(
                        bundleId,
                        (packedId, version, internalName) => assetUri,
                        packageId => packageId );
                    
                    // The bundle contains one package whose id equals the bundle id.
                    bundle = builder.WithPackage( bundleId, "none" ).Build();
                    _bundleRepository.AddBundles( bundle );
                }
            }
        }
        
        private readonly RemoteResourceBundleRepository< string, RemoteResourcePackage > _bundleRepository;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;
        private readonly IRemoteResourceUriResolver _remoteResourceUriResolver;
    }
}
