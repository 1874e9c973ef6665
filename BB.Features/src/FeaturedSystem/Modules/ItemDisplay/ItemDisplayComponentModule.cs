/*
 * Registers the item display binder and factory with the container under IComponentBinder and
 * IComponentFactory, the same interfaces the image loader module registers its binder and factory
 * under.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.ItemDisplay.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.ItemDisplay
{
    public class ItemDisplayComponentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IComponentBinder, ItemDisplayComponentBinder>();
            container.Register<IComponentFactory, ItemDisplayComponentFactory>();
        }
    }
}
