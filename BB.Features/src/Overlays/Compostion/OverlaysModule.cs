/*
 * Registers the overlay services as singletons: the animation settings, a fallback-capable factory
 * seeded with the default settings, and the overlay factory. It also registers the loading content
 * view.
 */
namespace BB.Features.Overlays.Compostion
{
    using BB.Controllers;
    using BB.Features.Composition.Infra;
    using BB.Features.Overlays.Views;
    using BB.Networking;
    using Ioc;
    
    public class OverlaysModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // OverlayAnimationSettings.Default is supplied as the typed constructor argument.
            container.Register<FactoryWithFallback<OverlayAnimationSettings>>()
                .WithParameter(new TypedParameter(typeof(OverlayAnimationSettings), OverlayAnimationSettings.Default))
                .SingleInstance();

            container.Register<OverlayAnimationSettings>().SingleInstance();

            container.Register<IOverlayFactory, OverlayFactory>().SingleInstance();

            container.RegisterContentView<ILoadingView, LoadingView>();
        }
    }
}
