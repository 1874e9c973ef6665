/*
 * Registers the image loader services with the container: two asset setup implementations under
 * the same ISetupAsset interface, the preloader, the component binder and the component factory.
 */
using BB.Assets.Download;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Assets;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Components;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Preloading;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader
{
    public class ImageLoaderModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ISetupAsset, SetupSwfAsset>();
            container.Register<ISetupAsset, SetupImageAsset>();
            
            container.Register<IImageLoaderComponentPreloader, ImageLoaderComponentPreloader>();
            container.Register<IComponentBinder, ImageLoaderComponentBinder>();
            // The factory's IRemoteResourceLoader dependency is resolved from the registration
            // named SafeRemoteResourceLoader instead of the default one, so this name must match
            // an existing named registration.
            container.Register<IComponentFactory, ImageLoaderComponentFactory>().
                WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IRemoteResourceLoader), "SafeRemoteResourceLoader");
        }
    }
}
