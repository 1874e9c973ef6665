/*
 * Runs the round-summary reward flow for puzzle collections. Rewards claimed from the summary
 * facade are split into collection-item rewards and all other rewards. The popup path runs only
 * when at least one collection item was earned and the city has multiple collections. Item and
 * achievement rewards are dispatched before the puzzle tier popup opens. The remaining rewards are
 * dispatched after the popup closes, and then the full tier reward set goes to the rewards
 * handler.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.Room.Round.EndFlow.Steps;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Controllers;
using BB.Features.Inventory.Popups.Tiers.Puzzles.Common;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.City;
using BB.Utils;

namespace BB.Bingo.RoomModules.CollectionMechanics.RoundSummary
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class ShowNextTierForPuzzleCommand : IShowNextTierCommand
    {
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IOpenPuzzleTierPopupCommand _openPuzzleTierPopupCommand;
        private readonly ICollectionMechanicsInfoProvider _infoProvider;
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly IRewardsDispatcher _rewardsDispatcher;
        private readonly IRewardsHandler _rewardsHandler;


        public ShowNextTierForPuzzleCommand(
            Func<int, ICityFacade> cityFacadeFactory, 
            IOpenPuzzleTierPopupCommand openPuzzleTierPopupCommand,
            ICollectionMechanicsInfoProvider infoProvider, 
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade, 
            IRewardsDispatcher rewardsDispatcher, 
            IRewardsHandler rewardsHandler)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _openPuzzleTierPopupCommand = openPuzzleTierPopupCommand;
            _infoProvider = infoProvider;
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _rewardsDispatcher = rewardsDispatcher;
            _rewardsHandler = rewardsHandler;
        }

        public async Task ExecuteAsync(ControllerBase controller, RoundSummaryContext roundSummaryContext)
        {
            var achievementRewards = _roundSummaryRewardsFacade.ClaimTurnInAchievements();
            // The rewards are materialized once, so both filters below and HandleAsync work on the
            // same array.
            var tierRewards = _roundSummaryRewardsFacade.ClaimTurnInRewards().ToArray();
            // For example, tier rewards [CollectionItem, Coins, CollectionItem] split into two
            // item rewards here and one remaining reward on the next line.
            var normalCollectionRewards = tierRewards.Where(w => w.Type == RewardType.CollectionItem).ToArray();
            var completeCollectionRewards = tierRewards.Where(w => w.Type != RewardType.CollectionItem).ToArray();
            var cityFacade = _cityFacadeFactory.Invoke(roundSummaryContext.CityInfo.Id);

            // If no collection item was earned or the city has a single collection, nothing below
            // runs, and none of the claimed rewards are dispatched or handled here.
            if (normalCollectionRewards.Any() && cityFacade.TiersInfo.HasMultipleCollections)
            {
                normalCollectionRewards.ForEach(r => _rewardsDispatcher.Dispatch(r));
                achievementRewards.ForEach(r => _rewardsDispatcher.Dispatch(r));

                await _openPuzzleTierPopupCommand.ExecuteAsync(controller,
                    roundSummaryContext.CityInfo.Id, _infoProvider.SummaryModel.RewardsByAchievement);

                // If the controller stopped while the popup was open, the completion rewards are
                // neither dispatched nor handled.
                if (controller.StopToken.IsCancellationRequested)
                {
                    return;
                }

                completeCollectionRewards.ForEach(r => _rewardsDispatcher.Dispatch(r));

                // The whole tierRewards array is passed here, including the item rewards that were
                // already dispatched before the popup.
                await _rewardsHandler.HandleAsync(controller, tierRewards,
                    RewardsHandlerSettings.RoomModulesSummaryPopupRewardsHandlerSettings);
            }
        }
    }
}
