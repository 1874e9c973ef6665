/*
 * Holds two composition modules for the chef page. Each binds the same three services, the page
 * container factory, the resources paths provider and the gift center tooltip, to its own
 * implementations.
 */
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.IngredientInfoPopup.GiftCenter;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Composition
{
    internal class FamilyReunionMetaModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IChefPageContainerFactory, FamilyReunionPageContainerFactory>();
            builder.Register<IChefPageResourcesPathsProvider, FamilyReunionPageResourcesPathsProvider>();
            // The family reunion tooltip is exposed as the base ChefGiftCenterTooltip content
            // view, which the Wonderland module registers directly.
            builder.RegisterContentView<FamilyReunionGiftCenterTooltip>().As<ChefGiftCenterTooltip>();
        }
    }

    internal class WonderlandMetaModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IChefPageContainerFactory, WonderlandPageContainerFactory>();
            builder.Register<IChefPageResourcesPathsProvider, ChefPageResourcesPathsProvider>();
            builder.RegisterContentView<ChefGiftCenterTooltip>();
        }
    }
}
