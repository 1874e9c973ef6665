/*
 * Registers the video loader's parts with the IoC container. The binder and factory go under the
 * shared IComponentBinder and IComponentFactory contracts. The preloader goes under its own
 * interface, which the binder takes as a constructor dependency.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.VideoLoader.Components;
using BB.Features.FeaturedSystem.Modules.VideoLoader.Preloading;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.VideoLoader
{
    public class VideoLoaderComponentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IComponentBinder, VideoLoaderComponentBinder>();
            container.Register<IComponentFactory, VideoLoaderComponentFactory>();
            container.Register<IVideoLoaderComponentPreloader, VideoLoaderComponentPreloader>();
        }
    }
}
