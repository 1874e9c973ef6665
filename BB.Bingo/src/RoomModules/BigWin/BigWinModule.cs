/*
 * Registers the big-win room module's services with the Ioc container in two stages. Load
 * registers a module bootstrapper, a data converter and the info provider. It hands
 * LoadAtBootstrap to that bootstrapper as a ModuleSource rather than calling it. LoadAtBootstrap
 * holds the controllers, round-summary states and views, jackpot wheel, announce, info pages,
 * analytics and sound player. Three services are shared per "Bingo" lifetime scope: the info
 * provider, the path resolver and the sound player.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.BigWin.Announce;
using BB.Bingo.RoomModules.BigWin.BuyCard;
using BB.Bingo.RoomModules.BigWin.BuyCard.InfoPages;
using BB.Bingo.RoomModules.BigWin.BuyCard.Views;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Bingo.RoomModules.BigWin.JackpotWheel;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Analytics;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup;
using BB.Bingo.RoomModules.BigWin.RoundSummary;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.BigWin
{
    internal class BigWinModule : ICompositionModule
    {
        #region Implementation of ICompositionModule

        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper gets LoadAtBootstrap wrapped as its ICompositionModule parameter,
            // so the second-stage registrations run through the bootstrapper and not directly in
            // Load.
            builder
                .Register<IModuleBootstrapper, ModuleBootstrapper<IBigWinInfoProvider>>()
                .WithParameter(
                    new TypedParameter(
                        typeof(ICompositionModule),
                        new ModuleSource(LoadAtBootstrap)));

            builder.Register<IBigWinDataConverter, BigWinDataConverter>();

            // A single instance per matching "Bingo" scope is exposed under both
            // IBigWinInfoProvider and IModuleCollector, so consumers of either interface share the
            // same object within that scope.
            builder.Register<IBigWinInfoProvider, BigWinInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BigWinModuleController, IBigWinInfoProvider>>();
            builder.RegisterController<BigWinModuleController>();

            // Shared per "Bingo" scope, like the info provider, so every resolve inside one room
            // scope returns the same resolver.
            builder.Register<IBigWinPathResolver, BigWinPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The layout view is resolved by the name "BingoRoomLayout" instead of the default
            // unnamed registration.
            builder.RegisterController<BigWinBuyCardBadgeController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.RegisterController<BigWinBuyCardInfoPagesController>();

            // RoundSummary
            builder.Register<IRoundSummaryStatesSetFactory, BigWinStatesFactory>();
            // These states are registered as their concrete classes, with no interface, so they
            // must be requested by class.
            builder.Register<BigWinState>();
            builder.Register<BigWinWheelState>();
            // ExternallyOwned tells the container not to dispose these views, so whoever resolves
            // them is responsible for releasing them.
            builder.Register<IBigWinPartialView, BigWinPartialView>()
                .ExternallyOwned();
            builder.Register<IBigWinJackpotWinAnimView, BigWinJackpotWinAnimView>()
                .ExternallyOwned();
            builder.Register<IBigWinRegularWinAnimView, BigWinRegularWinAnimView>()
                .ExternallyOwned();
            builder.Register<IBigWinFlyRewardView, BigWinFlyRewardView>()
                .ExternallyOwned();
            builder.Register<IBigWinSparklesView, BigWinSparklesView>()
                .ExternallyOwned();
            
            builder.Register<IBigWinViewsFactory, BigWinViewsFactory>();
            
            builder.RegisterContentView<IBigWinStateView, BigWinStateView>();

            // Wheel
            builder.Register<IJackpotWheelView, JackpotWheelView>()
                .ExternallyOwned();
            builder.Register<IJackpotWheelWinPopup, JackpotWheelWinPopup>()
                .ExternallyOwned();
            // Like the badge controller, this unit receives the layout view registered under
            // "BingoRoomLayout".
            builder.Register<IJackpotWheelLifecycleUnit, JackpotWheelLifecycleUnit>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IBigWinAnnounceLifecycleUnit, BigWinAnnounceLifecycleUnit>();

            builder.Register<IBigWinCardOverlayView, BigWinCardOverlayView>()
                .ExternallyOwned();

            builder.Register<IBigWinAnnounceView, BigWinAnnounceView>()
                .ExternallyOwned();

            builder.Register<IJackpotWheelFireworksView, JackpotWheelFireworksView>()
                .ExternallyOwned();

            builder.Register<IJackpotWheelPreloaderView, JackpotWheelPreloaderView>()
                .ExternallyOwned();
            
            // InfoPages
            builder.Register<IBigWinInfoPagePresenter, BigWinCommonInfoPagePresenter>();
            builder.Register<IBigWinInfoPagePresenter, BigWinBoostersInfoPagePresenter>();
            
            builder.Register<IJackpotWheelAnalytics, JackpotWheelAnalytics>();

            // Sound player
            builder.Register<IBigWinSoundPlayer, BigWinSoundPlayer>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        #endregion
    }
}
