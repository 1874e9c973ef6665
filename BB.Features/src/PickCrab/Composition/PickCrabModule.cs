/*
 * Registers the application-wide pick crab parts: the meta module keyed by the PickCrab save-up
 * game type, the shared data context, the path resolver, the reward view factory and the
 * featured-dock icon pieces.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.PickCrab.Common;
using BB.Features.PickCrab.Common.Resources;
using BB.Features.PickCrab.FeaturedDocks;
using Ioc;

namespace BB.Features.PickCrab.Composition
{
    internal class PickCrabModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<BB.Features.SaveUpGame.Infrastructure.IScopedCompositionModule, PickCrabMetaModule>()
                   .Keyed(BB.Features.SaveUpGame.SaveUpGameType.PickCrab);

            // One data context per lifetime scope tagged Authenticated serves all three
            // interfaces, so code that writes and code that reads the balance and theme see the
            // same state.
            builder.Register<PickCrabDataContext>()
                    .As<IPickCrabDataProvider>()
                    .As<IPickCrabEventDispatcher>()
                    .As<IPickCrabDataUpdater>()
                    .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IPickCrabPathResolver, PickCrabPathResolver>();
            builder.Register<IPickCrabRewardViewFactory, PickCrabRewardViewFactory>();

            builder.RegisterController<PickCrabFeaturedDockIconController>();
            // The dock icon wrapper is keyed by the PickCrab item type and registered as
            // externally owned.
            builder.Register<IDockIconWrapper, PickCrabDockIconWrapper>()
                   .Keyed(ItemType.PickCrab)
                   .ExternallyOwned();
            builder.Register<IPickCrabDockView, PickCrabDockView>()
                   .ExternallyOwned();
        }
    }
}
