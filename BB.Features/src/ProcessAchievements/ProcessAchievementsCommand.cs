/*
 * Runs achievement and reward handling for the cities tracked by the cities-to-check facade.
 * ExecuteAsync first finishes a city the facade reports as unhandled. Then, for each unprocessed
 * city, it calls the process-achievements RPC, marks the city processed, handles its rewards and
 * marks it handled. Handling a city means, in order: showing and claiming achievement groups,
 * showing or claiming that city's collection turn-in rewards, and showing the wheel of offers.
 * Cancellation through the controller's stop token ends the run without an error.
 */
namespace BB.Features.ProcessAchievements
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Core;
    using Controllers;
    using BB.Features.City;
    using BB.Features.ErrorHandling;
    using BB.Features.Events;
    using BB.Features.Inventory.CollectionItems.Communication.Service;
    using BB.Features.Inventory.Popups.Achievements;
    using BB.Features.Inventory.Popups.Collections;
    using BB.Features.Inventory.Popups.Tiers;
    using BB.Features.Inventory.Popups.Tiers.Puzzles.Common;
    using BB.Features.Inventory.Popups.Tiers.Views;
    using BB.Features.Models.Rewards;
    using BB.Features.ProcessAchievements.Communication;
    using BB.Features.Rewards;
    using BB.Features.WheelOfOffers.Infra;

    internal class ProcessAchievementsCommand : IProcessAchievementsCommand
    {
        private readonly IProcessAchievementsApi _achievementsApi;
        private readonly IRewardsManager _rewardsManager;
        
        /// <summary>
        /// Tracks which cities still need the server call (unprocessed) and which still need their
        /// rewards handled (unhandled).
        /// </summary>
        private readonly ICitiesToCheckInventoryFacade _citiesToCheckInventoryFacade;

        private readonly IShowCollectionCompletePopupCommand _collectionCompletePopupCommand;
        private readonly IOpenCityTierCollectionPopupCommand _openCityTierCollectionPopUpCommand;
        private readonly IShowAchievementEarnedPopupCommand _showAchievementEarnedPopupCommand;
        private readonly IWheelOfOffersShowCommand _wheelOfOffersShowCommand;
        /// <summary>
        /// Creates a city facade for a given city id. It is used only on the turn-in path, to read
        /// the collection type and tier info.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IOpenPuzzleTierPopupCommand _openPuzzleTierPopupCommand;
        private readonly ICollectionItemsCommunicationService _collectionItemsCommunicationService;

        public ProcessAchievementsCommand(IProcessAchievementsApi achievementsApi, IRewardsManager rewardsManager, ICitiesToCheckInventoryFacade citiesToCheckInventoryFacade, IShowCollectionCompletePopupCommand collectionCompletePopupCommand, IOpenCityTierCollectionPopupCommand openCityTierCollectionPopUpCommand, IShowAchievementEarnedPopupCommand showShowAchievementEarnedPopupCommand, IWheelOfOffersShowCommand wheelOfOffersShowCommand, Func<int, ICityFacade> cityFacadeFactory, Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory, IOpenPuzzleTierPopupCommand openPuzzleTierPopupCommand, ICollectionItemsCommunicationService collectionItemsCommunicationService)
        {
            _achievementsApi = achievementsApi;
            _rewardsManager = rewardsManager;
            _citiesToCheckInventoryFacade = citiesToCheckInventoryFacade;
            _collectionCompletePopupCommand = collectionCompletePopupCommand;
            _openCityTierCollectionPopUpCommand = openCityTierCollectionPopUpCommand;
            _showAchievementEarnedPopupCommand = showShowAchievementEarnedPopupCommand;
            _wheelOfOffersShowCommand = wheelOfOffersShowCommand;
            _cityFacadeFactory = cityFacadeFactory;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _openPuzzleTierPopupCommand = openPuzzleTierPopupCommand;
            _collectionItemsCommunicationService = collectionItemsCommunicationService;
        }

        /// <summary>
        /// An OperationCanceledException is swallowed only when the controller's own stop token was
        /// cancelled. One raised while that token is still live is rethrown.
        /// </summary>
        public async Task ExecuteAsync(ControllerBase controller)
        {
            CancellationToken token = controller.StopToken;
            try
            {
                // The unhandled city is finished before any new server calls are made for other
                // cities.
                await ExecuteUnhandledCityAsync(controller, token);
                await ExecuteUnprocessedCitiesAsync(controller, token);
            }
            catch (OperationCanceledException)
            {
                if (!token.IsCancellationRequested)
                {
                    throw;
                }
            }
        }

        private async Task ExecuteUnhandledCityAsync(ControllerBase controller, CancellationToken token)
        {
            if (_citiesToCheckInventoryFacade.TryGetUnhandledCity(out int cityId))
            {
                await HandleRewardsAsync(controller, cityId, token);
                // The city is marked only after all three handling steps finish; if one of them
                // throws, the mark is skipped.
                _citiesToCheckInventoryFacade.MarkAsHandled(cityId);
            }
        }

        private async Task ExecuteUnprocessedCitiesAsync(ControllerBase controller, CancellationToken token)
        {
            foreach (int cityId in _citiesToCheckInventoryFacade.GetUnprocessedCities())
            {
                // Because the city is marked processed before handling, a failure while handling
                // its rewards leaves it processed but not handled.
                await ProcessAchievementsAsync(cityId, token);
                _citiesToCheckInventoryFacade.MarkAsProcessed(cityId);

                await HandleRewardsAsync(controller, cityId, token);
                _citiesToCheckInventoryFacade.MarkAsHandled(cityId);
            }
        }

        private Task ProcessAchievementsAsync(int cityId, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            // A new strategy is built for each city from the factory. The API response is not read
            // here.
            var strategy = _executionStrategyBuilderFactory()
                .ForSilentRequest(15400)
                .Build();

            return strategy.ExecuteAsync(() => _achievementsApi.ProcessAchievementsAsync(cityId), token);
        }

        private async Task HandleRewardsAsync(ControllerBase controller, int cityId, CancellationToken token)
        {
            // Achievements are taken from the whole rewards manager and are not filtered by
            // cityId, while turn-ins and the wheel of offers are for this city.
            await HandleAchievementsAsync(controller, token);
            await HandleTurninsAsync(controller, cityId, token);
            await HandleWheelOfOffersAsync(controller, cityId, token);
        }

        private Task HandleTurninsAsync(ControllerBase controller, int cityId, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            // Collects every reward tagged with this city, whatever its event. Rewards without
            // Options are skipped.
            var turninRewards = _rewardsManager.List()
                .Where(r => r.Options != null && r.Options.CityId == cityId)
                .ToArray();

            // If any of these rewards is a Turnin, the whole set is passed on and claimed. For
            // example, a city's Turnin coins and a non-Turnin reward with the same CityId go
            // together. With no Turnin, nothing is claimed.
            if (turninRewards.Any(r => r.Event == RewardEvent.Turnin))
            {
                var cityFacade = _cityFacadeFactory(cityId);
                // Any collection type other than Puzzle takes the card path.
                if (cityFacade.City.CollectionType != City.Models.CollectionType.Puzzle)
                {
                    return ProcessCollectionCardsTurnInAsync(controller, cityFacade, turninRewards, token);
                }

                return ProcessCollectionPuzzlesTurnInAsync(controller, cityId, turninRewards, token);
            }

            return Task.CompletedTask;
        }

        private async Task HandleAchievementsAsync(ControllerBase controller, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            // Keeps only Achievement, Credits and Coins rewards of achievement events, grouped by
            // GroupId so that one popup covers a whole group.
            var groupedAchievements = _rewardsManager.List(RewardEvent.Achievement)
                .Where(r => r.Type == RewardType.Achievement || r.Type == RewardType.Credits || r.Type == RewardType.Coins)
                .GroupBy(r => r.GroupId);

            foreach (var achievementRewards in groupedAchievements)
            {
                RewardModel[] rewards = achievementRewards.ToArray();

                // A group is shown and claimed only if it holds an Achievement reward. For
                // example, Achievement plus Coins is claimed as a pair, while a group of Credits
                // alone is left unclaimed.
                if (rewards.Any(r => r.Type == RewardType.Achievement))
                {
                    token.ThrowIfCancellationRequested();
                    await _showAchievementEarnedPopupCommand.ExecuteAsync(controller, rewards, null);
                    // Claiming comes after the popup, so a popup that throws or is cancelled
                    // leaves the group unclaimed.
                    _rewardsManager.ClaimRewards(rewards);
                }
            }
        }

        private async Task HandleWheelOfOffersAsync(ControllerBase controller, int cityId, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            await _wheelOfOffersShowCommand.ExecuteAsync(controller, cityId, controller.ViewContext);
        }

        private async Task ProcessCollectionCardsTurnInAsync(ControllerBase controller, ICityFacade cityFacade, RewardModel[] rewards, CancellationToken token)
        {
            int cityId = cityFacade.City.Id;

            // Cards are claimed once the collection-complete popup returns normally. The
            // cancellation check comes after the claim, so a stop requested during the popup still
            // lets the claim happen.
            await _collectionCompletePopupCommand.ExecuteAsync(controller, rewards);
            _rewardsManager.ClaimRewards(rewards);

            token.ThrowIfCancellationRequested();

            // The tier popup opens only for cities with multiple collections.
            if (cityFacade.TiersInfo.HasMultipleCollections)
            {
                OperationResult<CityTierControllerResult> tierControllerResult = await _openCityTierCollectionPopUpCommand.ExecuteAsync(controller, cityId, null, false, null, true);
                // The postcard event is dispatched only when the tier popup completed with
                // PlayClicked; any other outcome ends here.
                if (tierControllerResult.IsCompleted && tierControllerResult.Result == CityTierControllerResult.PlayClicked)
                {
                    controller.DispatchBubblingEvent(new ShowCityPostcardEvent(cityId));
                }
            }
        }

        private async Task ProcessCollectionPuzzlesTurnInAsync(ControllerBase controller, int cityId, RewardModel[] rewards, CancellationToken token)
        {
            // Puzzle turn-ins are claimed at once, without a collection-complete popup, before
            // tier rewards are requested.
            _rewardsManager.ClaimRewards(rewards);

            token.ThrowIfCancellationRequested();

            OperationResult<Inventory.CollectionItems.Models.CollectionItemsGetTiersRewardsResultModel> tiersRewardsResult =
                await _collectionItemsCommunicationService.RequestGetTiersRewardsAsync(cityId, token, "collection_puzzle_default");

            // Returns without a postcard if the request or the controller was cancelled. A failed
            // request is not completed, so IsCancelled is true for it as well.
            if (tiersRewardsResult.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            // ToDictionary throws ArgumentException if two tiers share an AchievementId.
            var tiersRewards = tiersRewardsResult.Result.TiersRewards.ToDictionary(x => x.AchievementId, x => x.Rewards);
            await _openPuzzleTierPopupCommand.ExecuteAsync(controller, cityId, tiersRewards);
            // Checked again after the popup, so a stop during the popup suppresses the postcard.
            if (token.IsCancellationRequested)
            {
                return;
            }

            controller.DispatchBubblingEvent(new ShowCityPostcardEvent(cityId));
        }
    }
}
