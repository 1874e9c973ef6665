/*
 * Registers the scratch-card feature's services with the container: the API and communication
 * layer, controllers, views and popups, progress-map pieces, and the event, data and analytics
 * services. The meta module is keyed by the scratch-cards save-up game type, so it is picked out
 * by that key rather than by its interface alone. Most views and popups are marked externally
 * owned, leaving their lifetime to the code that uses them, while the event aggregator, update
 * processor and info provider live once per "Authenticated" scope.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks.Views;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;
using BB.Features.ScratchCards.Analytics;
using BB.Features.ScratchCards.Common;
using BB.Features.ScratchCards.Communication;
using BB.Features.ScratchCards.Controllers;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.ScratchCards.ProgressMap;
using BB.Features.ScratchCards.ProgressMap.Views;
using BB.Features.ScratchCards.Views;
using Ioc;

namespace BB.Features.ScratchCards.Composition
{
    internal class ScratchCardsModule : ICompositionModule
    {
        /// <summary>
        /// Only records registrations; nothing is constructed until a type is resolved.
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            // Keyed by SaveUpGameType.ScratchCards, so consumers resolve it with that key instead
            // of as a plain IScopedCompositionModule.
            builder.Register<IScopedCompositionModule, ScratchCardsMetaModule>().Keyed(SaveUpGameType.ScratchCards);

            // Externally owned: the container hands out instances but leaves their disposal to the
            // code that uses them.
            builder.Register<IScratchCardsDockView, ScratchCardsDockView>().ExternallyOwned();
            
            builder.Register<IScratchCardsRewardViewFactory, ScratchCardsRewardViewFactory>();
            builder.Register<IScratchCardsCollectItemsPopup, ScratchCardsCollectItemsPopup>().ExternallyOwned();

            // Registered without a lifetime, so these use the container's default instancing.
            builder.Register<IScratchCardsApi, ScratchCardsApi>();
            builder.Register<IScratchCardsCommunicationService, ScratchCardsCommunicationService>();
            builder.Register<IScratchCardsPathsResolver, ScratchCardsPathsResolver>();
            builder.Register<IScratchCardsViewsFactory, ScratchCardsViewsFactory>();

            builder.RegisterController<ScratchCardsController>();
            builder.RegisterController<ScratchCardsLootTableController>();
            builder.RegisterController<ScratchCardsSubGameController>();

            builder.Register<IScratchCardsMainView, ScratchCardsMainView>().ExternallyOwned();
            builder.Register<IScratchCardsInfoView, ScratchCardsInfoView>().ExternallyOwned();
            builder.Register<IScratchCardsNotEnoughPointsToolTip, ScratchCardsNotEnoughPointsToolTip>().ExternallyOwned();
            builder.Register<IScratchCardsSubGameMiniGameView, ScratchCardsSubGameMiniGameView>().ExternallyOwned();
            builder.Register<IScratchCardsLootTableView, ScratchCardsLootTableView>().ExternallyOwned();
            builder.Register<IScratchCardsTileRewardView, ScratchCardsTileRewardView>().ExternallyOwned();
            builder.Register<IScratchCardsLootTableRewardContainerView, ScratchCardsLootTableRewardContainerView>().ExternallyOwned();
            builder.Register<IScratchCardsSubGameRewardView, ScratchCardsSubGameRewardView>().ExternallyOwned();
            builder.Register<IScratchCardsWinView, ScratchCardsWinView>().ExternallyOwned();
            builder.Register<IScratchCardsSoundsView, ScratchCardsSoundsView>().ExternallyOwned();
            
            builder.Register<IScratchCardsSubGameSelectionComponent, ScratchCardsSubGameSelectionComponent>().ExternallyOwned();
            // Unlike the components around it, the dashboard component is not externally owned, so
            // the container keeps control of its disposal.
            builder.Register<IScratchCardsDashboardComponent, ScratchCardsDashboardComponent>();
            builder.Register<IScratchCardsSubGameSummaryView, ScratchCardsSubGameSummaryView>().ExternallyOwned();
            builder.Register<IScratchCardsSubGameSummaryItemView, ScratchCardsSubGameSummaryItemView>().ExternallyOwned();
            builder.Register<IScratchCardsSubGameSummaryAdditionalItemView, ScratchCardsSubGameSummaryAdditionalItemView>().ExternallyOwned();

            // The progress-map component and milestone builder use default ownership, while the
            // milestone views and both popups below are externally owned.
            builder.Register<IProgressMapComponent, ProgressMapComponent>();
            builder.Register<IProgressMapMilestonesBuilder, ProgressMapMilestonesBuilder>();
            builder.Register<IMilestoneItemView, MilestoneItemView>().ExternallyOwned();
            builder.Register<IMilestoneItemWithRewardsView, MilestoneItemWithRewardsView>().ExternallyOwned();
            builder.Register<IMilestoneProgressView, MilestoneProgressView>().ExternallyOwned();
            builder.Register<IMilestoneCompleteAnimationView, MilestoneCompleteAnimationView>().ExternallyOwned();
            builder.Register<IScratchCardsProgressMapPopup, ScratchCardsProgressMapPopup>().ExternallyOwned();
            builder.Register<IScratchCardsRoundPrizePopup, ScratchCardsRoundPrizePopup>().ExternallyOwned();

            // One instance is shared by everything resolved within the same scope tagged
            // "Authenticated"; a new scope with that tag gets a fresh instance.
            builder.Register<ScratchCardsEventAggregator>().InstancePerMatchingLifetimeScope("Authenticated");
            // A single ScratchCardsUpdateProcessor serves as dispatcher, producer and data
            // updater, so within an Authenticated scope all three interfaces resolve to the same
            // object and any state it holds is seen through each.
            builder.Register<ScratchCardsUpdateProcessor>().As<IScratchCardsEventDispatcher>().As<IScratchCardsEventProducer>().As<IScratchCardsDataUpdater>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IScratchCardsInfoProvider, ScratchCardsInfoProvider>().InstancePerMatchingLifetimeScope("Authenticated");

            // These use the default lifetime, so unlike the three services above they are not tied
            // to the Authenticated scope.
            builder.Register<IScratchCardsDataConverter, ScratchCardsDataConverter>();
            builder.Register<IScratchCardsAnalytics, ScratchCardsAnalytics>();
        }
    }
}
