/*
 * Registers the PlainTrail module's services in the container in two stages. Load adds only the
 * bootstrapper, the info provider and the data converter. LoadAtBootstrap is not called here; it
 * is handed to the bootstrapper as a ModuleSource and holds the second stage: the module
 * controller and its child controllers, the views factory, the path resolver, the mini-game, every
 * view type and the round-summary states factory and states. The info provider and the path
 * resolver each get one instance per lifetime scope tagged "Bingo", so consumers resolved in the
 * same room scope share them.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.MiniGame;
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;
using BB.Bingo.RoomModules.PlainTrail.PreRoundMode;
using BB.Bingo.RoomModules.PlainTrail.PreRoundMode.Views;
using BB.Bingo.RoomModules.PlainTrail.PreRoundWidget;
using BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views;
using BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar;
using BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.PlainTrail.RoundSummary;
using BB.Bingo.RoomModules.PlainTrail.RoundSummary.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.PlainTrail
{
    public class PlainTrailModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper is generic over IPlainTrailInfoProvider and receives
            // LoadAtBootstrap as its ICompositionModule argument, which defers every registration
            // in that method to the bootstrapper.
            builder
                .Register<IModuleBootstrapper, ModuleBootstrapper<IPlainTrailInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // The same instance serves both interfaces within a "Bingo" scope, so the Config that
            // PlainTrailModuleController assigns to it is seen by anything else resolved in that
            // scope.
            builder
                .Register<IPlainTrailInfoProvider, PlainTrailInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder
                .Register<IPlainTrailDataConverter, PlainTrailDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The layout view argument is resolved by the name "BingoRoomLayout". The feature bar
            // and pre-round mode controllers below use the same named binding; a different name
            // would resolve a different layout, or none.
            builder
                .RegisterController<PlainTrailModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // The controller factory is generic over the module controller and the info provider
            // type.
            builder
                .Register<IModuleControllerFactory, ModuleControllerFactory<PlainTrailModuleController, IPlainTrailInfoProvider>>();

            builder
                .Register<IPlainTrailViewsFactory, PlainTrailViewsFactory>();

            // This is scoped like the info provider, so the module controller and any other
            // consumer in the same room scope share one resolver.
            builder
                .Register<PlainTrailPathResolver>()
                .As<IPlainTrailPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The mini-game is exposed through the shared IRoundMiniGameFactory interface, not
            // through a PlainTrail-specific one.
            builder
                .Register<IRoundMiniGameFactory, PlainTrailMiniGameFactory>();

            // ExternallyOwned, as on every view registration that follows, marks the instance as
            // owned by the code that resolves it, not by the container.
            builder
                .Register<PlainTrailMiniGame>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailRoundFlyItemView, PlainTrailRoundFlyItemView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailMiniGameSceneView, PlainTrailMiniGameSceneView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailMiniGameContentView, PlainTrailMiniGameContentView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailMiniGameMilestoneView, PlainTrailMiniGameMilestoneView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailMiniGameProgressBarMilestoneView, PlainTrailMiniGameProgressBarMilestoneView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailPreRoundWidgetView, PlainTrailPreRoundWidgetView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailPreRoundWidgetMilestoneView, PlainTrailPreRoundWidgetMilestoneView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailBingoAnimationView, PlainTrailBingoAnimationView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailRoundFeatureBarView, PlainTrailRoundFeatureBarView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailSummaryMilestonesRewardsView, PlainTrailSummaryMilestonesRewardsView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailSummaryGrandMilestoneRewardsView, PlainTrailSummaryGrandMilestoneRewardsView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailPreRoundMaximizedWidgetView, PlainTrailPreRoundMaximizedWidgetView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailPreRoundMaximizedMilestoneView, PlainTrailPreRoundMaximizedMilestoneView>()
                .ExternallyOwned();

            builder
                .Register<IPlainTrailModeSelectionView, PlainTrailModeSelectionView>()
                .ExternallyOwned();

            // These child controllers are registered here and built at runtime by the module
            // controller through ICreateControllerCommand.
            builder
                .RegisterController<PlainTrailMiniGameController>();

            builder
                .RegisterController<PlainTrailPreRoundWidgetController>();

            builder
                .RegisterController<PlainTrailRoundFeatureBarController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder
                .RegisterController<PlainTrailPreRoundModeController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // The three state classes are registered under their concrete types only, with no
            // interface.
            builder
                .Register<IRoundSummaryStatesSetFactory, PlainTrailStatesFactory>();
            builder.Register<PlainTrailRewardsDispatcherState>();
            builder.Register<PlainTrailMilestonesRewardsState>();
            builder.Register<PlainTrailGrandMilestoneRewardsState>();
        }
    }
}
