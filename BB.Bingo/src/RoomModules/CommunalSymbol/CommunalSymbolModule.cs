/*
 * Registers the CommunalSymbol feature with the container in two steps. Load registers the info
 * provider, the data converter and a bootstrapper keyed on that provider, and gives the
 * bootstrapper LoadAtBootstrap wrapped as a module source. LoadAtBootstrap later adds the
 * controllers, the card factories and strategies that replace the defaults by priority, the
 * services, and the views. Objects that must be shared within a room, such as the event hub, path
 * resolver, communication service and info provider, are kept at one instance per "Bingo" lifetime
 * scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CommunalSymbol;
using BB.Bingo.RoomModules.CommunalSymbol.Card;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Services;
using BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar;
using BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.CommunalSymbol
{
    /// <summary>
    /// Registers the CommunalSymbol feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class CommunalSymbolModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper is given LoadAtBootstrap as its composition module, so the
            // registrations below exist only after the bootstrapper runs them.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICommunalSymbolInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<ICommunalSymbolDataConverter, CommunalSymbolDataConverter>();
            // One provider per "Bingo" scope, registered as both the info provider and an
            // IModuleCollector, so both lookups resolve the same instance.
            builder.Register<ICommunalSymbolInfoProvider, CommunalSymbolInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<CommunalSymbolModuleController, ICommunalSymbolInfoProvider>>();
            builder.RegisterController<CommunalSymbolModuleController>();
            builder.Register<ICommunalSymbolBingoCard, CommunalSymbolBingoCard>();
            // The card and bar controllers get the layout registered under the name
            // "BingoRoomLayout"; the bar controller takes its "cards_animations" node from it.
            builder.RegisterController<CommunalSymbolCardController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<CommunalSymbolRoundCardsController>();
            builder.RegisterController<CommunalSymbolRoundFeatureBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // The effect's own event hub is shared by the bar and card controllers of the room; the
            // card services are the ones the module controller puts on top by priority.
            builder.Register<CommunalSymbolEventAggregator>().InstancePerMatchingLifetimeScope("Bingo");
            builder.RegisterByPriority<IBingoCardViewsFactory, CommunalSymbolCardViewFactory, BingoCardViewFactoryPriority>("BingoCardViewFactory", BingoCardViewFactoryPriority.CommunalSymbol);
            builder.RegisterByPriority<IBingoCardsFactory, CommunalSymbolCardsFactory, BingoCardsFactoryPriority>("BingoCardsFactory", BingoCardsFactoryPriority.CommunalSymbol);
            builder.RegisterByPriority<IModApplyStrategyFactory, CommunalSymbolModApplyStrategyFactory, ModApplyStrategyFactoryPriority>("ModApplyStrategyFactory", ModApplyStrategyFactoryPriority.CommunalSymbol);
            builder.Register<ICommunalSymbolModApplyStrategy, CommunalSymbolModApplyStrategy>();
            // The container does not dispose views marked ExternallyOwned; whoever creates them
            // must do it, as the bar controller does with its using blocks.
            builder.Register<ICommunalSymbolCardCellView, CommunalSymbolCardCellView>().ExternallyOwned();
            builder.Register<ICommunalSymbolCardSymbolItemView, CommunalSymbolCardSymbolItemView>().ExternallyOwned();
            builder.Register<ICommunalSymbolCardView, CommunalSymbolCardView>().ExternallyOwned();
            builder.Register<ICommunalSymbolCardWaveEffectView, CommunalSymbolCardWaveEffectView>().ExternallyOwned();
            builder.Register<ICommunalSymbolAnimator, CommunalSymbolAnimator>();
            // A single resolver per "Bingo" scope, exposed only through its interface.
            builder.Register<CommunalSymbolPathResolver>().As<ICommunalSymbolPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<ICommunalSymbolViewsFactory, CommunalSymbolViewsFactory>();
            // Because this is one instance per "Bingo" scope, the bar controller subscribes to the
            // same ShowRoundSymbolRequested source that the rest of the room uses.
            builder.Register<ICommunalSymbolCommunicationService, CommunalSymbolCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<ICommunalSymbolCardSymbolView, CommunalSymbolCardSymbolView>().ExternallyOwned();
            builder.Register<ICommunalSymbolRoundFeatureBarView, CommunalSymbolRoundFeatureBarView>().ExternallyOwned();
            builder.Register<ICommunalSymbolRoundSymbolView, CommunalSymbolRoundSymbolView>().ExternallyOwned();
        }
    }
}
