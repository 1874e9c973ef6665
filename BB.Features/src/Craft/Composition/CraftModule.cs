/*
 * Registers the craft feature's outer pieces: the craft meta module keyed by game type, the shared
 * data context, the reward view and path helpers, and the featured dock icon controller and views.
 */
using Ioc;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;

namespace BB.Features.Craft.Composition
{
    internal class CraftModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IScopedCompositionModule, CraftMetaModule>()
                .Keyed(SaveUpGameType.Craft);

            // One CraftDataContext is created per "Authenticated" lifetime scope and exposed
            // through three interfaces, so the provider, updater and dispatcher in that scope
            // share the same balances.
            builder.Register<Common.CraftDataContext>()
                .As<Common.ICraftDataProvider>()
                .As<Common.ICraftDataUpdater>()
                .As<Common.ICraftEventDispatcher>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<Common.Resources.ICraftRewardViewFactory, Common.Resources.CraftRewardViewFactory>();
            builder.Register<Common.Resources.ICraftPathResolver, Common.Resources.CraftPathResolver>();

            builder.RegisterController<FeaturedDocks.CraftFeaturedDockIconController>();
            builder.Register<FeaturedDocks.ICraftDockView, FeaturedDocks.CraftDockView>()
                .ExternallyOwned();
            // The wrapper is keyed by ItemType.Craft, the same item type CraftDataContext uses for
            // its badge counter.
            builder.Register<IDockIconWrapper, FeaturedDocks.CraftDockIconWrapper>()
                .Keyed(ItemType.Craft)
                .ExternallyOwned();
        }
    }
}
