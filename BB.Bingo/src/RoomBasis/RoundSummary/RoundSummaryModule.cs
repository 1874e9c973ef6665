/*
 * Registers the round summary with the container when Load runs. The module controller factory
 * builds RoundSummaryModuleController around the summary info provider, which is shared per
 * "Bingo" scope. Several interfaces get more than one implementation: the summary's state set
 * factories and its view component factories. The remaining lines bind animation and reward
 * factories, then the views. Two of those views are marked ExternallyOwned instead of going
 * through RegisterContentView.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Api;
using BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Services;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Animators;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components;
using BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.CollectionCompleteState;
using BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState;
using BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState.Prize;
using BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.ItemsWonsState;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.RoundSummary
{
    /// <summary>
    /// Wires the round summary: info provider, converter, API and service, the summary state
    /// machine with its state sets, the summary screen's view components, animations and views.
    /// </summary>
    internal class RoundSummaryModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The factory pairs the module controller with IRoundSummaryInfoProvider, so the
            // scoped provider registration below has to stay alongside it.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<RoundSummaryModuleController, IRoundSummaryInfoProvider>>();
            builder.RegisterController<RoundSummaryModuleController>();

            // One provider per "Bingo" scope serves both as the summary info source and as a
            // module collector.
            builder.Register<RoundSummaryInfoProvider>()
                .As<IRoundSummaryInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // Single bindings for the data converter, settings, API, communication service, asset
            // loader, view factory and state machine.
            builder.Register<IRoundSummaryDataConverter, RoundSummaryDataConverter>();
            builder.Register<IRoundSummarySettings, RoundSummarySettings>();
            builder.Register<IRoundSummaryApi, RoundSummaryApi>();
            builder.Register<IRoundSummaryCommunicationService, RoundSummaryCommunicationService>();
            builder.Register<IRoundSummaryAssetsLoader, RoundSummaryAssetsLoader>();
            builder.Register<IRoundSummaryViewFactory, RoundSummaryViewFactory>();
            builder.Register<IRoundSummaryStateMachine, RoundSummaryStateMachine>();

            // Every state set factory is handed to the state machine as one array.
            builder.Register<IRoundSummaryStatesSetFactory, CollectionCompleteStateFactory>();
            // Added to the same interface as the registration above; leaving one out drops its
            // states from the machine.
            builder.Register<IRoundSummaryStatesSetFactory, FinalStateFactory>();
            builder.Register<IRoundSummaryStatesSetFactory, ItemsWonsStateFactory>();

            // Like the state sets, seven factories share one interface, one for each kind of
            // summary component: coins, collection, credits, power-ups, room points, stars
            // progress, user progress.
            builder.Register<IRoundSummaryViewComponentFactory, CoinsRoundSummaryViewComponentFactory>();
            builder.Register<IRoundSummaryViewComponentFactory, CollectionRoundSummaryViewComponentFactory>();
            builder.Register<IRoundSummaryViewComponentFactory, CreditsRoundSummaryViewComponentFactory>();
            builder.Register<IRoundSummaryViewComponentFactory, PowerUpsRoundSummaryViewComponentFactory>();
            builder.Register<IRoundSummaryViewComponentFactory, RoomPointsRoundSummaryViewComponentFactory>();
            builder.Register<IRoundSummaryViewComponentFactory, StarsProgressRoundSummaryViewComponentFactory>();
            builder.Register<IRoundSummaryViewComponentFactory, UserProgressRoundSummaryViewComponentFactory>();

            // Factories for reward lists, star progress animation, reward animations, reward items
            // and the collection fly reward view, plus the star progress animator.
            builder.Register<IRoundSummaryRewardsListsFactory, RoundSummaryRewardsListsFactory>();
            builder.Register<IStarsProgressAnimationFactory, StarsProgressAnimationFactory>();
            builder.Register<IRoundSummaryRewardsAnimationsFactory, RoundSummaryRewardsAnimationsFactory>();
            builder.Register<IStarsProgressAnimator, StarsProgressAnimator>();
            builder.Register<ICollectionFlyRewardViewFactory, CollectionFlyRewardViewFactory>();
            builder.Register<IRoundSummaryRewardItemsFactory, RoundSummaryRewardItemsFactory>();

            // The main summary view; the other screen views below are bound the same way, except
            // the two ExternallyOwned ones.
            builder.RegisterContentView<IRoundSummaryView, RoundSummaryView>();
            // The playable partial view and the collection fly reward view are loaded by their paths
            // (the mods' summary path, CollectionFlyRewardViewFactory), so they have no scene resource
            // of their own to register.
            builder.Register<IRoundSummaryPlayablePartialView, RoundSummaryPlayablePartialView>().ExternallyOwned();
            builder.RegisterContentView<IRoundSummaryRewardsListView, RoundSummaryRewardsListView>();
            builder.RegisterContentView<IRoundSummaryFrameStateView, RoundSummaryFrameStateView>();
            builder.RegisterContentView<IAnnouncerAnimView, AnnouncerAnimView>();
            // Also ExternallyOwned, for the same reason as the playable partial view.
            builder.Register<ICollectionFlyRewardView, CollectionFlyRewardView>().ExternallyOwned();
            builder.RegisterContentView<IFlyRewardView, FlyRewardView>();
            builder.RegisterContentView<IRewardAmountView, RewardAmountView>();
            builder.RegisterContentView<ICollectionCompleteStateView, CollectionCompleteStateView>();
            builder.RegisterContentView<IItemsWonStateView, ItemsWonStateView>();
            // Last binding; the prize pop-up belongs to the final state's prize step.
            builder.RegisterContentView<IPrizePopUp, PrizePopUp>();
        }
    }
}
