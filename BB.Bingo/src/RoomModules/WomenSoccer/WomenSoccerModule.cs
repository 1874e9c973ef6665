/*
 * Registers the WomenSoccer room module with the dependency container in two passes. Load adds
 * only the bootstrapper, the data converter and the info provider, and gives the bootstrapper
 * LoadAtBootstrap, wrapped in a ModuleSource, as its composition module. When that module is run,
 * LoadAtBootstrap adds the controllers, units, components, views, round-summary states, analytics,
 * API and communication service to the builder it receives. Until then, only the three early
 * registrations from Load can be resolved from this module.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.WomenSoccer;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Analytics;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Service;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views;
using BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar;
using BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.WomenSoccer.RoundSummary;
using BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.WomenSoccer
{
    /// <summary>
    /// Registers the WomenSoccer feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class WomenSoccerModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The TypedParameter fills the bootstrapper's ICompositionModule argument by type with
            // the ModuleSource built from LoadAtBootstrap. The second stage therefore reaches the
            // bootstrapper as a supplied value; without it, that argument would have to be
            // resolved from the container.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IWomenSoccerInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IWomenSoccerDataConverter, WomenSoccerDataConverter>();
            // Exposed both as IWomenSoccerInfoProvider and as IModuleCollector. With the "Bingo"
            // scope match, both services give out one shared instance inside each lifetime scope
            // tagged "Bingo", so state the provider holds is visible through either interface.
            builder.Register<IWomenSoccerInfoProvider, WomenSoccerInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        /// <summary>
        /// Static, so it can be passed as a plain method group to ModuleSource. It adds
        /// registrations only to the builder passed in and reads no state of the module instance.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The controller factory is closed over the controller registered on the next line and
            // the info provider type registered in Load.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<WomenSoccerModuleController, IWomenSoccerInfoProvider>>();
            // The layout view argument is taken from the registration named "BingoRoomLayout", not
            // by type alone. The side widget, feature bar and PreRoundBffWidget controllers below
            // use the same named lookup, while the progress widget controller at the end is
            // registered without it.
            builder.RegisterController<WomenSoccerModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // One resolver per "Bingo" scope serves both IWomenSoccerPathResolver and
            // IModSoundPathResolver, so within a scope both interfaces resolve to the same
            // instance.
            builder.Register<WomenSoccerPathResolver>().As<IWomenSoccerPathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IWomenSoccerViewsFactory, WomenSoccerViewsFactory>();
            builder.Register<IWomenSoccerBallKickUnit, WomenSoccerBallKickUnit>();
            builder.Register<IWomenSoccerBoostTimerUnit, WomenSoccerBoostTimerUnit>();
            builder.Register<IWomenSoccerGoalGatesUnit, WomenSoccerGoalGatesUnit>();
            builder.Register<IWomenSoccerGoalkeeperUnit, WomenSoccerGoalkeeperUnit>();
            builder.Register<IWomenSoccerProgressBarUnit, WomenSoccerProgressBarUnit>();
            builder.Register<IWomenSoccerSummaryPopupUnit, WomenSoccerSummaryPopupUnit>();
            builder.Register<IWomenSoccerUnitsFactory, WomenSoccerUnitsFactory>();
            builder.Register<IWomenSoccerBallKickComponent, WomenSoccerBallKickComponent>();
            // Registrations marked ExternallyOwned, all of them views, leave disposal to whoever
            // owns the view rather than to the container. Units, components, factories, processors
            // and states carry no such mark.
            builder.Register<IWomenSoccerBallView, WomenSoccerBallView>().ExternallyOwned();
            builder.Register<IWomenSoccerBoostTimerComponent, WomenSoccerBoostTimerComponent>();
            builder.Register<IWomenSoccerGoalGatesComponent, WomenSoccerGoalGatesComponent>();
            builder.Register<IWomenSoccerGoalGatesFlyTargetValueView, WomenSoccerGoalGatesFlyTargetValueView>().ExternallyOwned();
            builder.Register<IWomenSoccerGoalGatesTargetSeparatorView, WomenSoccerGoalGatesTargetSeparatorView>().ExternallyOwned();
            builder.Register<IWomenSoccerGoalGatesTargetValueView, WomenSoccerGoalGatesTargetValueView>().ExternallyOwned();
            builder.Register<IWomenSoccerGoalkeeperView, WomenSoccerGoalkeeperView>().ExternallyOwned();
            builder.Register<IWomenSoccerMiniGameDisconnectionPopupView, WomenSoccerMiniGameDisconnectionPopupView>().ExternallyOwned();
            builder.Register<IWomenSoccerMiniGameMilestoneView, WomenSoccerMiniGameMilestoneView>().ExternallyOwned();
            builder.Register<IWomenSoccerMiniGameProgressBarComponent, WomenSoccerMiniGameProgressBarComponent>();
            builder.Register<IWomenSoccerMiniGameSceneView, WomenSoccerMiniGameSceneView>().ExternallyOwned();
            builder.Register<IWomenSoccerMiniGameTierView, WomenSoccerMiniGameTierView>().ExternallyOwned();
            builder.Register<IWomenSoccerWinPopupView, WomenSoccerWinPopupView>().ExternallyOwned();
            builder.Register<IWomenSoccerMiniGameFactory, WomenSoccerMiniGameFactory>();
            builder.Register<IWomenSoccerProgressBarCycleProcessor, WomenSoccerProgressBarCycleProcessor>();
            builder.Register<IWomenSoccerPreRoundBffWidgetView, WomenSoccerPreRoundBffWidgetView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundMaximizedWidgetMilestoneView, WomenSoccerPreRoundMaximizedWidgetMilestoneView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundMaximizedWidgetProgressBarComponent, WomenSoccerPreRoundMaximizedWidgetProgressBarComponent>();
            builder.Register<IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView, WomenSoccerPreRoundMaximizedWidgetProgressMilestoneView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundMaximizedWidgetView, WomenSoccerPreRoundMaximizedWidgetView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundProgressWidgetView, WomenSoccerPreRoundProgressWidgetView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundTierProgressWidgetView, WomenSoccerPreRoundTierProgressWidgetView>().ExternallyOwned();
            builder.Register<IWomenSoccerModeSelectionView, WomenSoccerModeSelectionView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundModeSelectionFlyItemView, WomenSoccerPreRoundModeSelectionFlyItemView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundSideWidgetView, WomenSoccerPreRoundSideWidgetView>().ExternallyOwned();
            builder.RegisterController<WomenSoccerPreRoundSideWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IWomenSoccerBingoAnimationView, WomenSoccerBingoAnimationView>().ExternallyOwned();
            builder.Register<IWomenSoccerModFlyAnimView, WomenSoccerModFlyAnimView>().ExternallyOwned();
            builder.Register<IWomenSoccerRoundFeatureBarView, WomenSoccerRoundFeatureBarView>().ExternallyOwned();
            builder.RegisterController<WomenSoccerRoundFeatureBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IWomenSoccerSummaryGrandMilestoneRewardsView, WomenSoccerSummaryGrandMilestoneRewardsView>().ExternallyOwned();
            builder.Register<IWomenSoccerSummaryMilestonesRewardsView, WomenSoccerSummaryMilestonesRewardsView>().ExternallyOwned();
            builder.Register<IWomenSoccerSummaryProgressView, WomenSoccerSummaryProgressView>().ExternallyOwned();
            // The four round-summary states are registered under their concrete types only, with
            // no interface, so anything that needs them must ask for the class itself.
            // WomenSoccerStatesFactory is this module's IRoundSummaryStatesSetFactory.
            builder.Register<WomenSoccerGrandMilestoneRewardsState>();
            builder.Register<WomenSoccerMilestonesRewardsState>();
            builder.Register<WomenSoccerProgressState>();
            builder.Register<WomenSoccerRewardsDispatcherState>();
            builder.Register<IRoundSummaryStatesSetFactory, WomenSoccerStatesFactory>();
            builder.Register<IWomenSoccerAnalytics, WomenSoccerAnalytics>();
            builder.Register<IWomenSoccerApi, WomenSoccerApi>();
            // Unlike the analytics and API registrations just above, the communication service is
            // shared per "Bingo" scope, so every consumer inside one such scope receives the same
            // instance.
            builder.Register<IWomenSoccerCommunicationService, WomenSoccerCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IWomenSoccerBffOverCardSelectionView, WomenSoccerBffOverCardSelectionView>().ExternallyOwned();
            builder.Register<IWomenSoccerPreRoundBffWidgetContainerView, WomenSoccerPreRoundBffWidgetContainerView>().ExternallyOwned();
            builder.RegisterController<WomenSoccerPreRoundBffWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<WomenSoccerPreRoundProgressWidgetController>();
        }
    }
}
