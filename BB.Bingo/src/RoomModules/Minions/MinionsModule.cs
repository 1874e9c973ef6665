/*
 * Composes the Minions feature. Load registers a bootstrapper typed on the info provider and hands
 * it LoadAtBootstrap wrapped as a composition module, so those registrations wait for the
 * bootstrap. The data converter and the info provider are available at once; the provider is kept
 * once per "Bingo" scope and is also a module collector. LoadAtBootstrap adds controllers,
 * services and views, and places minions implementations into the priority-ordered slots for
 * preview card controllers, card views and mod strategies. MinionsModuleController activates those
 * slots by registering matching priority items.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Communication.Services;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.ActionsHandler;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Notification;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.PreviewCard;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Minions.RoundSummary;
using BB.Bingo.RoomModules.Minions.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using BB.Features.Inventory.CustomDaubers.Views;
using Ioc;

namespace BB.Bingo.RoomModules.Minions
{
    /// <summary>
    /// Registers the Minions feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class MinionsModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public MinionsModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is not run here; it is wrapped in a ModuleSource and passed to the
            // bootstrapper as its ICompositionModule parameter.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IMinionsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IMinionsDataConverter, MinionsDataConverter>();
            // One provider per "Bingo" scope, shared with the module controller, which reads its
            // RoundModel and stores its Config.
            builder.Register<IMinionsInfoProvider, MinionsInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // Services and the aggregator live once per "Bingo" scope.
            builder.Register<IMinionsCommunicationService, MinionsCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<MinionsEventAggregator>().InstancePerMatchingLifetimeScope("Bingo");
            // The path resolver is exposed as the minions resolver and as the mod animation,
            // dauber and sound resolvers, each through its own registration.
            builder.Register<MinionsPathResolver>().As<IMinionsPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<MinionsPathResolver>().As<IModShowAnimPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<MinionsPathResolver>().As<IModDauberPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<MinionsPathResolver>().As<IMinionsPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<MinionsPathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            // The factory builds MinionsModuleController for the same info provider type the
            // bootstrapper uses.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<MinionsModuleController, IMinionsInfoProvider>>();
            builder.RegisterController<MinionsModuleController>();
            builder.Register<IMinionsViewsFactory, MinionsViewsFactory>();
            builder.RegisterController<MinionsCardController>();
            builder.Register<IMinionsCardGeneratorUnit, MinionsCardGeneratorUnit>();
            builder.Register<IMinionsActionsHandler, MinionsActionsHandler>();
            builder.RegisterController<MinionsRoundController>();
            // The notification controller gets the room layout registered under the name
            // "BingoRoomLayout" rather than an unnamed layout view.
            builder.RegisterController<MinionsNotificationController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<MinionsPreviewCardsNotificationController>();
            // Registered by priority under "PreviewCardControllerFactory"; MinionsModuleController registers
            // a matching priority item when the round's notifications are on.
            builder.RegisterByPriority<IPreviewCardControllerFactory, PreviewCardControllerFactory<MinionsPreviewCardsController>, PreviewCardControllerFactoryPriority>(
                "PreviewCardControllerFactory", PreviewCardControllerFactoryPriority.Minions);
            // The minions card view and mod strategy, put on top by MinionsModuleController's items.
            builder.RegisterByPriority<IBingoCardViewsFactory, MinionsCardViewFactory, BingoCardViewFactoryPriority>(
                "BingoCardViewFactory", BingoCardViewFactoryPriority.Minions);
            builder.RegisterByPriority<IModApplyStrategyFactory, MinionsModApplyStrategyFactory, ModApplyStrategyFactoryPriority>(
                "ModApplyStrategyFactory", ModApplyStrategyFactoryPriority.Minions);
            builder.Register<IMinionsModApplyStrategy, MinionsModApplyStrategy>();
            // The minions daub rules and dauber join the cards' strategy lists (their priorities order them); the
            // dauber is the minions bundle's one, keyed so the inventory's dauber provider stays the player's.
            builder.Register<IDaubStrategy, MinionsDaubStrategy>();
            builder.Register<IDaubApplierStrategy, MinionsDaubApplierStrategy>()
                .WithResolveNamedParameter(typeof(IViewProvider<ICustomDauberView>), "MinionsDauberViewProvider");
            builder.Register<IViewProvider<ICustomDauberView>, MinionsDauberViewProvider>().Keyed("MinionsDauberViewProvider");
            // The preview cards controller takes the same named room layout as the notification
            // controller.
            builder.RegisterController<MinionsPreviewCardsController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // Views marked ExternallyOwned leave their disposal to whoever takes them, not to the
            // container.
            builder.Register<IMinionsCreatureView, MinionsCreatureView>().ExternallyOwned();
            builder.Register<IMinionsDaubEffectView, MinionsDaubEffectView>().ExternallyOwned();
            builder.Register<IMinionsGeneratorComponent, MinionsGeneratorComponent>();
            builder.Register<IMinionsNotificationView, MinionsNotificationView>().ExternallyOwned();
            builder.Register<IMinionsOverCardView, MinionsOverCardView>().ExternallyOwned();
            builder.Register<IMinionsPreviewCardNotificationView, MinionsPreviewCardNotificationView>().ExternallyOwned();
            builder.Register<IMinionsPreviewCardView, MinionsPreviewCardView>().ExternallyOwned();
            builder.Register<MinionsCreatureRoundRewardsState>();
            builder.Register<IRoundSummaryStatesSetFactory, MinionsStatesFactory>();
            builder.Register<IMinionsCreatureRoundRewardsView, MinionsCreatureRoundRewardsView>().ExternallyOwned();
        }
    }
}
