/*
 * Wires the HorseRace feature into the container in two passes. Load runs with the room's
 * composition and registers only a few things: a bootstrapper that holds LoadAtBootstrap as a
 * deferred composition module, the data converter, and the info provider shared per "Bingo" scope.
 * When the bootstrapper loads that module, LoadAtBootstrap registers the controller factory and
 * three controllers (main module, pre-round widget, round feature bar) along with their
 * components, round summary states and views. Views are marked externally owned, so disposing them
 * is left to the code that creates them.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.HorseRace;
using BB.Bingo.RoomModules.HorseRace.Bff;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Communication.Analytics;
using BB.Bingo.RoomModules.HorseRace.MiniGame;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views;
using BB.Bingo.RoomModules.HorseRace.RoundFeatureBar;
using BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.HorseRace.RoundSummary;
using BB.Bingo.RoomModules.HorseRace.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.HorseRace
{
    /// <summary>
    /// Registers the HorseRace feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class HorseRaceModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper is keyed to IHorseRaceInfoProvider. It receives LoadAtBootstrap
            // wrapped in a ModuleSource as its ICompositionModule parameter, so the registrations
            // in that method are not made here.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IHorseRaceInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IHorseRaceDataConverter, HorseRaceDataConverter>();
            // The info provider is also exposed as IModuleCollector.
            // InstancePerMatchingLifetimeScope("Bingo") gives one instance per scope tagged
            // "Bingo", so everything resolved inside that scope shares the same provider state.
            builder.Register<IHorseRaceInfoProvider, HorseRaceInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        /// <summary>
        /// Static and capturing nothing, so it can be passed to ModuleSource as a plain method
        /// group; its registrations exist only once the bootstrapper loads it.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The factory builds HorseRaceModuleController against IHorseRaceInfoProvider, the
            // same provider type the bootstrapper is keyed on.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<HorseRaceModuleController, IHorseRaceInfoProvider>>();
            // The controller's IBingoRoomLayoutView is resolved by the name "BingoRoomLayout"
            // rather than by type alone. The pre-round widget and feature bar controllers below
            // repeat the same binding.
            builder.RegisterController<HorseRaceModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IHorseRaceBffOverCardSelectionView, HorseRaceBffOverCardSelectionView>().ExternallyOwned();
            builder.Register<IHorseRaceAnalytics, HorseRaceAnalytics>();
            builder.Register<IHorseRaceAnimator, HorseRaceAnimator>();
            builder.Register<IHorseRaceViewsFactory, HorseRaceViewsFactory>();
            // The path resolver is the only service in this stage given a per-"Bingo"-scope
            // lifetime, matching the info provider's.
            builder.Register<HorseRacePathResolver>().As<IHorseRacePathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IHorseRaceSetupTierRewardsComponentCommand, HorseRaceSetupTierRewardsComponentCommand>();
            builder.Register<IHorseRaceSoundPlayer, HorseRaceSoundPlayer>();
            // Registered under the shared IRoundMiniGameFactory interface, so round mini-game code
            // can obtain HorseRace's mini-game through it.
            builder.Register<IRoundMiniGameFactory, HorseRaceMiniGameFactory>();
            builder.Register<IHorseRaceMidgetMilestoneView, HorseRaceMidgetMilestoneView>().ExternallyOwned();
            builder.Register<IHorseRaceMilestoneView, HorseRaceMilestoneView>().ExternallyOwned();
            builder.Register<IHorseRaceMiniGameView, HorseRaceMiniGameView>().ExternallyOwned();
            builder.Register<IHorseRaceMinigameUnlockPopupView, HorseRaceMinigameUnlockPopupView>().ExternallyOwned();
            builder.Register<IHorseRaceMovesComponent, HorseRaceMovesComponent>();
            builder.Register<IHorseRacePagesComponent, HorseRacePagesComponent>();
            builder.Register<IHorseRaceParticipantComponent, HorseRaceParticipantComponent>();
            builder.Register<IHorseRacePopupsComponent, HorseRacePopupsComponent>();
            builder.Register<IHorseRacePuddleView, HorseRacePuddleView>().ExternallyOwned();
            builder.Register<IHorseRaceScreenComponent, HorseRaceScreenComponent>();
            builder.Register<IHorseRaceTierComponent, HorseRaceTierComponent>();
            builder.Register<IHorseRaceTierMidgetComponent, HorseRaceTierMidgetComponent>();
            builder.Register<IHorseRaceTierView, HorseRaceTierView>().ExternallyOwned();
            builder.Register<IHorseRaceTooltipsComponent, HorseRaceTooltipsComponent>();
            // The pre-round widget's controller, components and views start here.
            builder.RegisterController<HorseRacePreRoundWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IHorseRacePreRoundMaximizedTimerComponent, HorseRacePreRoundMaximizedTimerComponent>();
            builder.Register<IHorseRacePreRoundMilestoneProgressComponent, HorseRacePreRoundMilestoneProgressComponent>();
            builder.Register<IHorseRacePreRoundMinimizedTimerComponent, HorseRacePreRoundMinimizedTimerComponent>();
            builder.Register<IHorseRacePreRoundTierRewardComponent, HorseRacePreRoundTierRewardComponent>();
            builder.Register<IHorseRacePreRoundTierRewardsTooltipView, HorseRacePreRoundTierRewardsTooltipView>().ExternallyOwned();
            builder.Register<IHorseRacePreRoundTierView, HorseRacePreRoundTierView>().ExternallyOwned();
            builder.Register<IHorseRacePreRoundTooltipsComponent, HorseRacePreRoundTooltipsComponent>();
            builder.Register<IHorseRacePreRoundUserParticipantMaskFlyItemView, HorseRacePreRoundUserParticipantMaskFlyItemView>().ExternallyOwned();
            builder.Register<IHorseRacePreRoundWidgetView, HorseRacePreRoundWidgetView>().ExternallyOwned();
            builder.Register<IHorseRaceTierTooltipRewardView, HorseRaceTierTooltipRewardView>().ExternallyOwned();
            // The round feature bar's controller and views start here.
            builder.RegisterController<HorseRaceRoundFeatureBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IHorseRaceBingoAnimationView, HorseRaceBingoAnimationView>().ExternallyOwned();
            builder.Register<IHorseRaceRoundFeatureBarView, HorseRaceRoundFeatureBarView>().ExternallyOwned();
            // The two summary states are registered by concrete type with no interface, so they
            // resolve only as HorseRaceCompleteMilestoneState and HorseRaceProgressState.
            builder.Register<HorseRaceCompleteMilestoneState>();
            builder.Register<HorseRaceProgressState>();
            // The HorseRace states factory is exposed through the common round summary interface.
            builder.Register<IRoundSummaryStatesSetFactory, HorseRaceStatesFactory>();
            builder.Register<IHorseRaceSummaryMilestonesContainerView, HorseRaceSummaryMilestonesContainerView>().ExternallyOwned();
            builder.Register<IHorseRaceSummaryMilestonesView, HorseRaceSummaryMilestonesView>().ExternallyOwned();
            builder.Register<IHorseRaceSummaryMovesView, HorseRaceSummaryMovesView>().ExternallyOwned();
            builder.Register<IHorseRaceSummaryRewardBoxView, HorseRaceSummaryRewardBoxView>().ExternallyOwned();
        }
    }
}
