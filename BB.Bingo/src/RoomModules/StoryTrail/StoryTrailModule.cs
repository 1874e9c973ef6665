/*
 * Registers the StoryTrail feature in the container. At load time, only the bootstrapper, the data
 * converter and the info provider are registered. The bootstrapper receives LoadAtBootstrap,
 * wrapped in a ModuleSource, as its composition module, so everything else is registered only when
 * that runs. Views are registered as externally owned: the code that creates them is responsible
 * for disposing them, as the factories do on cancellation.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Api;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Service;
using BB.Bingo.RoomModules.StoryTrail.MiniGame;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Bingo.RoomModules.StoryTrail.PreRound;
using BB.Bingo.RoomModules.StoryTrail.PreRound.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundSummary;
using BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.StoryTrail
{
    /// <summary>
    /// Registers the StoryTrail feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class StoryTrailModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The TypedParameter supplies the bootstrapper's ICompositionModule argument, so the
            // bootstrapper's module is LoadAtBootstrap instead of this class.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IStoryTrailInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IStoryTrailDataConverter, StoryTrailDataConverter>();
            // There is one info provider per lifetime scope tagged "Bingo", also exposed as
            // IModuleCollector. The module controller, the factories and the mini game factory
            // therefore share one set of models and config within a room.
            builder.Register<IStoryTrailInfoProvider, StoryTrailInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        /// <summary>
        /// Registers the feature's remaining services, controllers, views and round summary states.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IStoryTrailApi, StoryTrailApi>();
            builder.Register<IStoryTrailMessageProcessor, StoryTrailMessageProcessor>();
            // The communication service and the path resolver are shared within the "Bingo" scope,
            // like the info provider.
            builder.Register<IStoryTrailCommunicationService, StoryTrailCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<StoryTrailPathResolver>().As<IStoryTrailPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            // The view factories resolve their views through the resource command, using the path
            // resolver registered just above.
            builder.Register<IStoryTrailViewsFactory, StoryTrailViewsFactory>();
            builder.Register<IStoryTrailWorldViewFactory, StoryTrailWorldViewFactory>();
            builder.Register<IStoryTrailAnimator, StoryTrailAnimator>();
            builder.RegisterController<StoryTrailMiniGameSummaryController>();
            // Also registered as IRoundMiniGameFactory, the interface whose CreateAsync passes
            // false for the room-start flag.
            builder.Register<IStoryTrailMiniGameFactory, StoryTrailMiniGameFactory>().As<IRoundMiniGameFactory>();
            // Instances reach StoryTrailMiniGameFactory through its creation function;
            // StoryTrailModuleController disposes them with a using statement.
            builder.Register<StoryTrailMiniGame>().ExternallyOwned();
            builder.RegisterController<StoryTrailMiniGameController>();
            // Externally owned views are released by whoever created them, for example by
            // StoryTrailViewsFactory when rewards setup is cancelled.
            builder.Register<IStoryTrailQuestCharacterView, StoryTrailQuestCharacterView>().ExternallyOwned();
            builder.Register<IStoryTrailQuestItemView, StoryTrailQuestItemView>().ExternallyOwned();
            builder.Register<IStoryTrailCharacterView, StoryTrailCharacterView>().ExternallyOwned();
            builder.Register<IStoryTrailCrossroadComponent, StoryTrailCrossroadComponent>();
            builder.Register<IStoryTrailGrandWinView, StoryTrailGrandWinView>().ExternallyOwned();
            builder.Register<IStoryTrailItemProgressComponent, StoryTrailItemProgressComponent>();
            builder.Register<IStoryTrailMilestoneRewardsView, StoryTrailMilestoneRewardsView>().ExternallyOwned();
            builder.Register<IStoryTrailMilestoneView, StoryTrailMilestoneView>().ExternallyOwned();
            builder.Register<IStoryTrailMiniGameDisconnectionPopupView, StoryTrailMiniGameDisconnectionPopupView>().ExternallyOwned();
            builder.Register<IStoryTrailMiniGameProgressBarView, StoryTrailMiniGameProgressBarView>().ExternallyOwned();
            builder.Register<IStoryTrailMiniGameSummaryPopupView, StoryTrailMiniGameSummaryPopupView>().ExternallyOwned();
            builder.Register<IStoryTrailMiniGameView, StoryTrailMiniGameView>().ExternallyOwned();
            builder.Register<IStoryTrailProgressCounterComponent, StoryTrailProgressCounterComponent>();
            builder.Register<IStoryTrailQuestBarView, StoryTrailQuestBarView>().ExternallyOwned();
            builder.Register<IStoryTrailQuestCompletedView, StoryTrailQuestCompletedView>().ExternallyOwned();
            builder.Register<IStoryTrailRoadChooserComponent, StoryTrailRoadChooserComponent>();
            builder.Register<IStoryTrailRoadProgressView, StoryTrailRoadProgressView>().ExternallyOwned();
            builder.Register<IStoryTrailTutorialComponent, StoryTrailTutorialComponent>();
            builder.Register<IStoryTrailUncompletedQuestView, StoryTrailUncompletedQuestView>().ExternallyOwned();
            builder.Register<IStoryTrailWorldView, StoryTrailWorldView>().ExternallyOwned();
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<StoryTrailModuleController, IStoryTrailInfoProvider>>();
            // Controllers that place views in the room layout receive the IBingoRoomLayoutView
            // registered under the name "BingoRoomLayout".
            builder.RegisterController<StoryTrailModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<StoryTrailPreRoundProgressWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IStoryTrailBffOverCardSelectionView, StoryTrailBffOverCardSelectionView>().ExternallyOwned();
            builder.Register<IStoryTrailPreRoundProgressWidgetView, StoryTrailPreRoundProgressWidgetView>().ExternallyOwned();
            builder.RegisterController<StoryTrailRoundFeatureBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IStoryTrailBingoAnimationFlyItemView, StoryTrailBingoAnimationFlyItemView>().ExternallyOwned();
            builder.Register<IStoryTrailBingoAnimationView, StoryTrailBingoAnimationView>().ExternallyOwned();
            builder.Register<IStoryTrailRoundFeatureBarView, StoryTrailRoundFeatureBarView>().ExternallyOwned();
            // These round summary states are available to the StoryTrailStatesFactory registered
            // below.
            builder.Register<StoryTrailQuestState>();
            builder.Register<StoryTrailRewardsDispatcherState>();
            builder.Register<StoryTrailRewardsListState>();
            // StoryTrailStatesFactory supplies the round summary's states set through
            // IRoundSummaryStatesSetFactory.
            builder.Register<IRoundSummaryStatesSetFactory, StoryTrailStatesFactory>();
            builder.Register<IStoryTrailSummaryCompletedQuestView, StoryTrailSummaryCompletedQuestView>().ExternallyOwned();
            builder.Register<IStoryTrailSummaryRewardsListView, StoryTrailSummaryRewardsListView>().ExternallyOwned();
            builder.Register<IStoryTrailSummaryUncompletedQuestView, StoryTrailSummaryUncompletedQuestView>().ExternallyOwned();
        }
    }
}
