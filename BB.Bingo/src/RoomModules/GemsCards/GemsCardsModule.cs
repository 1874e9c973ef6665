/*
 * Wires the GemsCards feature into the container in two passes. Load adds only the bootstrapper
 * and the info provider. The bootstrapper gets LoadAtBootstrap wrapped as a composition module, so
 * every other registration is added later, against the builder the bootstrapper passes in. The
 * info provider, the communication service and the path resolver are scoped to the lifetime scope
 * tagged "Bingo", so the mini game, its views factory and the controllers resolved in that scope
 * share one balance and one mini game model. Views are registered as externally owned, and the
 * mini game code disposes the views it creates.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.ProgressBar;
using BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.RackIndicatorBadge;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Analytics;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Api;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Services;
using BB.Bingo.RoomModules.GemsCards.MiniGame;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary;
using BB.Bingo.RoomModules.GemsCards.RoundProgressBar;
using BB.Bingo.RoomModules.GemsCards.RoundSummary;
using BB.Bingo.RoomModules.GemsCards.RoundSummary.Views;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.GemsCards
{
    /// <summary>
    /// Registers the GemsCards feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class GemsCardsModule : ICompositionModule
    {
        /// <summary>
        /// Read only when LoadAtBootstrap runs, so the mobile or desktop layout is chosen at
        /// bootstrap time, not when this module is constructed.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public GemsCardsModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // ModuleSource wraps LoadAtBootstrap as an ICompositionModule, and the TypedParameter
            // supplies it to the bootstrapper's parameter of that type. The bootstrapper's type
            // argument ties it to IGemsCardsInfoProvider.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IGemsCardsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // The provider is also exposed as IModuleCollector. Scoping it to "Bingo" makes every
            // resolve in one such scope return the same instance, so the Balance the mini game
            // writes after a purchase is the one the views factory reads.
            builder.Register<IGemsCardsInfoProvider, GemsCardsInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // Uses the layout view registered under the name "BingoRoomLayout" rather than an
            // unnamed IBingoRoomLayoutView.
            builder.RegisterController<GemsCardsBadgeController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IGemsCardsBadgeView, GemsCardsBadgeView>().ExternallyOwned();
            builder.RegisterController<GemsCardsBuyCardIndicatorController>();
            builder.Register<IGemsAnalytics, GemsAnalytics>();
            builder.Register<IGemsCardsApi, GemsCardsApi>();
            // One communication service per "Bingo" scope, shared by everything that buys cards in
            // that scope.
            builder.Register<IGemsCardsCommunicationService, GemsCardsCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IGemsCardsAnimator, GemsCardsAnimator>();
            builder.Register<IGemsCardsMiniGameFactory, GemsCardsMiniGameFactory>();
            // The mini game is registered by its concrete type and as externally owned, so the
            // container is not the one that disposes it.
            builder.Register<GemsCardsMiniGame>().ExternallyOwned();
            builder.Register<IGemsCardsMiniGameViewsFactory, GemsCardsMiniGameViewsFactory>();
            builder.Register<IGemsCardsPickManagerFactory, GemsCardsPickManagerFactory>();
            builder.Register<IGemsTilesWinningService, GemsTilesWinningService>();
            builder.Register<IGemsCardComponent, GemsCardComponent>();
            // The loot table, tiles, win and summary views registered from here on are built by
            // GemsCardsMiniGameViewsFactory through its resource command. The mini game and that
            // factory dispose them with using blocks or Dispose calls.
            builder.Register<IGemsCardsLootTableRewardContainerView, GemsCardsLootTableRewardContainerView>().ExternallyOwned();
            builder.Register<IGemsCardsLootTableView, GemsCardsLootTableView>().ExternallyOwned();
            builder.Register<IGemsCardsMiniGameView, GemsCardsMiniGameView>().ExternallyOwned();
            builder.Register<IGemsCardsMinigameRewardView, GemsCardsMinigameRewardView>().ExternallyOwned();
            builder.Register<IGemsCardsTilesView, GemsCardsTilesView>().ExternallyOwned();
            builder.Register<IGemsWinView, GemsWinView>().ExternallyOwned();
            builder.Register<IGemsCardsMinigameSummaryItemView, GemsCardsMinigameSummaryItemView>().ExternallyOwned();
            builder.Register<IGemsCardsMinigameSummaryView, GemsCardsMinigameSummaryView>().ExternallyOwned();
            builder.Register<GemsCardsProgressState>();
            builder.Register<IRoundSummaryStatesSetFactory, GemsCardsStatesFactory>();
            builder.Register<IGemsCardsSummaryView, GemsCardsSummaryView>().ExternallyOwned();
            builder.Register<IStartGemsMinigameCommand, StartGemsMinigameCommand>();
            builder.Register<IStartMiniGameViewsFactory, StartMiniGameViewsFactory>();
            builder.Register<IStartMiniGameBadgeContainerView, StartMiniGameBadgeContainerView>().ExternallyOwned();
            builder.Register<IStartMiniGameBadgeView, StartMiniGameBadgeView>().ExternallyOwned();
            // A single resolver instance per "Bingo" scope answers both as the sound path resolver
            // and as the feature's own path resolver, which the views factory uses for every view
            // path.
            builder.Register<GemsCardsPathResolver>().As<IModSoundPathResolver>().As<IGemsCardsPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IGemsCardsViewsFactory, GemsCardsViewsFactory>();

            // Mobile and desktop layouts each get their own controllers and views.
            if (_deviceInfo.IsMobileLayout())
            {
                // The module controller factory's type arguments fix which round bar and start
                // badge controllers the module controller is built with. Both of those controllers
                // are registered in this same branch so they can be resolved.
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<GemsCardsModuleController<GemsCardsRoundBarControllerMobile, GemsCardsStartBadgeControllerMobile>, IGemsCardsInfoProvider>>();
                builder.RegisterController<GemsCardsModuleController<GemsCardsRoundBarControllerMobile, GemsCardsStartBadgeControllerMobile>>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.RegisterController<GemsCardsRoundBarControllerMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                // The round bar view implementation follows the layout as well, so the controller
                // always receives the matching view.
                builder.Register<IGemsCardsRoundBarView, GemsCardsRoundBarViewMobile>().ExternallyOwned();
                builder.RegisterController<GemsCardsStartBadgeControllerMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            }
            else
            {
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<GemsCardsModuleController<GemsCardsRoundBarControllerNotMobile, GemsCardsStartBadgeControllerNotMobile>, IGemsCardsInfoProvider>>();
                builder.RegisterController<GemsCardsModuleController<GemsCardsRoundBarControllerNotMobile, GemsCardsStartBadgeControllerNotMobile>>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.RegisterController<GemsCardsRoundBarControllerNotMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IGemsCardsRoundBarView, GemsCardsRoundBarViewNotMobile>().ExternallyOwned();
                // Unlike the mobile branch, this start badge controller is registered without the
                // named layout view parameter.
                builder.RegisterController<GemsCardsStartBadgeControllerNotMobile>();
            }
        }
    }
}
