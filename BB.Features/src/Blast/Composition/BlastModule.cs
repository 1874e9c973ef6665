/*
 * Registers Blast services at the parent level: the meta module keyed by the Blast save-up game
 * type for later scoped loading, the shared state processor, path resolving, reward view creation
 * and the dock view.
 */
using BB.Features.Blast.Common;
using BB.Features.Blast.Common.Factories;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks.Views;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Hud;
using BB.Features.SaveUpGame.Infrastructure;
using Ioc;

namespace BB.Features.Blast.Composition
{
    internal class BlastModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IScopedCompositionModule, BlastMetaModule>()
                .Keyed(SaveUpGameType.Blast);

            // One instance per matching Authenticated scope is exposed under all five interfaces,
            // so balances and ids written through the updater or dispatcher are what the data
            // context and currency provider read.
            builder
                .Register<BlastUpdateProcessor>()
                .As<ISaveUpCheckUpdateProcessor>()
                .As<IBlastEventDispatcher>()
                .As<IBlastCommunicationUpdater>()
                .As<IBlastDataContext>()
                .As<ISaveUpCurrencyProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IBlastPathResolver, BlastPathResolver>();
			builder.Register<IBlastRewardViewFactory, BlastRewardViewFactory>();
            
            builder.Register<IBlastDockView, BlastDockView>()
                .ExternallyOwned();
        }
    }
}
