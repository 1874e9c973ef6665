/*
 * Registers what the OverlayConfig feature uses: a NullComponentBinder instance for the
 * OverlayConfig component type, the controller, its controller factory and the component factory.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.OverlayConfig.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.OverlayConfig
{
    public class OverlayConfigModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // The binder is tied to ComponentType.OverlayConfig through its constructor argument
            // and is registered as an IComponentBinder.
            container.RegisterInstance(new NullComponentBinder(ComponentType.OverlayConfig)).As<IComponentBinder>();
            container.RegisterController<OverlayConfigController>();
            container.Register<IFeatureControllerFactory, OverlayConfigControllerFactory>();
            container.Register<IComponentFactory, OverlayConfigComponentFactory>();
        }
    }
}
