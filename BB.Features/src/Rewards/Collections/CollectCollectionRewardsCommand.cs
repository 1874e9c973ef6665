/*
 * Handles the collection-item rewards in one reward batch. The grouper splits them by city, and
 * each city group runs through a Flow of claim and popup steps in turn. The settings passed to
 * ExecuteAsync are stored in _settings for the steps to read. Each group gets a
 * CollectionProcessingContext that the steps share to pass IsGoldPlusCollected and the final
 * Result along. If a group's new-tier popup returns PlayClicked, the loop ends early, the whole
 * input array is claimed and that city is returned with ShouldOpenCityPostcard set. Otherwise an
 * empty result comes back after all groups.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.DailyTournaments;
using BB.Features.Inventory.Popups.Collections;
using BB.Features.Inventory.Popups.Tiers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Grouping;
using BB.Features.Settings;
using BB.Features.WheelOfOffers.Infra;
using BB.Utils;
using Core.Utils;
using XLog;
using Logger = XLog.Logger;
using ICollectionItemsCommunicationService = BB.Features.Inventory.CollectionItems.Communication.Service.ICollectionItemsCommunicationService;

namespace BB.Features.Rewards.Collections
{
    internal class CollectCollectionRewardsCommand : ICollectCollectionRewardsCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("CollectCollectionRewardsCommand");

        private readonly IShowCollectionCompletePopupCommand _showCollectionCompletePopupCommand;
        private readonly IOpenCityTierCollectionPopupCommand _openCityTierCollectionPopupCommand;
        private readonly IOpenBlitzyTreasureDuplicatesConverterCommand _openBlitzyTreasureDuplicatesConverterCommand;
        private readonly IWheelOfOffersShowCommand _wheelOfOffersShowCommand;
        private readonly Sharing.ICollectionSharingCommand _collectionSharingCommand;
        private readonly IRewardsGrouper _rewardsGrouper;
        private readonly IRewardsManager _rewardsManager;
        private readonly IGameSettings _gameSettings;
        private readonly ITournamentStateProvider _tournamentStateProvider;
        private readonly Inventory.Popups.Tiers.Puzzles.Common.IOpenPuzzleTierPopupCommand _openPuzzleTierPopupCommand;
        private readonly ICollectionItemsCommunicationService _collectionItemsCommunicationService;

        /// <summary>
        /// Per-call settings that ExecuteAsync stores before any flow starts. The flow steps read
        /// this field instead of taking the settings as a parameter, so it holds the values of the
        /// most recent call.
        /// </summary>
        private CollectCollectionCommandSettings _settings;

        public CollectCollectionRewardsCommand(
            IShowCollectionCompletePopupCommand showCollectionCompletePopupCommand,
            IOpenCityTierCollectionPopupCommand openCityTierCollectionPopupCommand,
            IWheelOfOffersShowCommand wheelOfOffersShowCommand,
            Sharing.ICollectionSharingCommand collectionSharingCommand,
            IRewardsGrouper rewardsGrouper,
            IRewardsManager rewardsManager,
            IGameSettings gameSettings,
            ITournamentStateProvider tournamentStateProvider,
            IOpenBlitzyTreasureDuplicatesConverterCommand openBlitzyTreasureDuplicatesConverterCommand,
            Inventory.Popups.Tiers.Puzzles.Common.IOpenPuzzleTierPopupCommand openPuzzleTierPopupCommand,
            ICollectionItemsCommunicationService collectionItemsCommunicationService)
        {
            _showCollectionCompletePopupCommand = showCollectionCompletePopupCommand;
            _openCityTierCollectionPopupCommand = openCityTierCollectionPopupCommand;
            _wheelOfOffersShowCommand = wheelOfOffersShowCommand;
            _collectionSharingCommand = collectionSharingCommand;
            _rewardsGrouper = rewardsGrouper;
            _rewardsManager = rewardsManager;
            _gameSettings = gameSettings;
            _tournamentStateProvider = tournamentStateProvider;
            _openBlitzyTreasureDuplicatesConverterCommand = openBlitzyTreasureDuplicatesConverterCommand;
            _openPuzzleTierPopupCommand = openPuzzleTierPopupCommand;
            _collectionItemsCommunicationService = collectionItemsCommunicationService;
        }

        public async Task<CollectCollectionRewardsResult> ExecuteAsync(ControllerBase controller, RewardModel[] rewards, CollectCollectionCommandSettings settings)
        {
            // rewards must not be null, since its Length is read here before anything else.
            Log.DebugFormat("Handling collections rewards. Count: {0}", rewards.Length);
            var groupedCollectionRewards = _rewardsGrouper.GroupCollectionItemsByCities(rewards);

            _settings = settings;

            Log.DebugFormat("{0} groups created", groupedCollectionRewards.Length);

            // Each group's flow is awaited before the next group starts, so groups run one after
            // another in the order the grouper returned them.
            foreach (var rewardsGrouping in groupedCollectionRewards)
            {
                var clickResult = await ProcessCollectionItemsClaimedAsync(controller, rewardsGrouping);

                if (clickResult == CollectionProcessingResult.PlayClicked)
                {
                    // This claims the entire input array, not only the current group. Later groups
                    // never run their flows, so their rewards are claimed here without any popups.
                    _rewardsManager.ClaimRewards(rewards);

                    return new CollectCollectionRewardsResult
                    {
                        CityId = rewardsGrouping.City.Id,
                        ShouldOpenCityPostcard = true
                    };
                }
            }

            // Reached when no group returned PlayClicked, including when the grouper returned no
            // groups. CityId is then 0 and ShouldOpenCityPostcard is false.
            return new CollectCollectionRewardsResult();
        }

        private async Task<CollectionProcessingResult> ProcessCollectionItemsClaimedAsync(ControllerBase controller, RewardsGrouping rewardsGrouping)
        {
            Log.DebugFormat("Processing collection rewards group for city {0}", rewardsGrouping.City.Id);

            var context = new CollectionProcessingContext
            {
                Controller = controller,
                RewardsGrouping = rewardsGrouping
            };

            // The flow runs under the controller's StopToken. context.Result is read afterwards;
            // it stays at its default, Continue, unless
            // HandleFullTierCollectionFirstlyCollectedAsync set it.
            await CreateFlow(rewardsGrouping.City.Id, context, controller.StopToken).Run();

            return context.Result;
        }

        private Flow CreateFlow(int cityId, CollectionProcessingContext context, System.Threading.CancellationToken token)
        {
            // The shortened tournament flow is chosen only when both conditions hold: the group's
            // city equals DailyTournamentCityId and the tournament is completed. Example: with
            // DailyTournamentCityId 7, group city 7 and IsCompleted false, the default flow is
            // used.
            if (cityId == _gameSettings.DailyTournamentCityId && _tournamentStateProvider.IsCompleted)
            {
                return CreateCompletedTournamentFlow(context, token);
            }

            return CreateDefaultFlow(context, token);
        }

        /// <summary>
        /// Shows no popup except the wheel of offers and never changes context.Result, so a
        /// tournament group always yields Continue.
        /// </summary>
        private Flow CreateCompletedTournamentFlow(CollectionProcessingContext context, System.Threading.CancellationToken token) =>
            new Flow(token, "Tournament collection items claiming")
                .WithVoid(() => ClaimPositiveAmountCollectionRewards(context), "Claiming positive amount collection rewards")
                .WithVoid(() => ClaimAllRewards(context), "Claiming all rewards")
                .WithTask(() => ShowWheelOfOffersAsync(context));

        /// <summary>
        /// Positive-amount rewards are claimed first, so IsGoldPlusCollected is set before the
        /// items-claimed step reads it. ClaimAllRewards runs after the completion and duplicate
        /// popups but before the wheel of offers and the new-tier step. The new-tier step is the
        /// only one that can produce PlayClicked.
        /// </summary>
        private Flow CreateDefaultFlow(CollectionProcessingContext context, System.Threading.CancellationToken token) =>
            new Flow(token, "Collection items claiming")
                .WithVoid(() => ClaimPositiveAmountCollectionRewards(context), "Claiming positive amount collection rewards")
                .WithTask(() => ProcessCollectionItemsSharingAsync(context), "Show collection items sharing popup if needed")
                .WithTask(() => ProcessCollectionItemsCollectedAsync(context), "Show current's tier collection items claimed popup")
                .WithTask(() => ProcessCollectionCompleteAsync(context), "Show collection complete popup if completed")
                .WithTask(() => ProcessDuplicatesConvertAsync(context), "Show duplicate exchange animation")
                .WithVoid(() => ClaimAllRewards(context), "Claiming all rewards")
                .WithTask(() => ShowWheelOfOffersAsync(context))
                .WithTask(() => ProcessNewTierAvailableAsync(context), "Show new collection tier available if needed");

        /// <summary>
        /// Claims only the positive-amount subset of the group's rewards. It then records whether a
        /// Gold Plus city's tier collection has every item and has just been completed.
        /// TierCollection is null-checked before HasAllItems is read, and all four conditions must
        /// hold for the flag to be true.
        /// </summary>
        private void ClaimPositiveAmountCollectionRewards(CollectionProcessingContext context)
        {
            _rewardsManager.ClaimRewards(context.RewardsGrouping.PositiveAmountCollectionRewards);

            context.IsGoldPlusCollected = context.RewardsGrouping.IsCityGoldPlus &&
                                          context.RewardsGrouping.TierCollection != null &&
                                          context.RewardsGrouping.TierCollection.HasAllItems &&
                                          context.RewardsGrouping.HasCollectionJustCompleted;
        }

        private void ClaimAllRewards(CollectionProcessingContext context)
        {
            _rewardsManager.ClaimRewards(context.RewardsGrouping.Rewards);
        }

        private Task ProcessCollectionItemsSharingAsync(CollectionProcessingContext context)
        {
            // Puzzle cities and calls that only claim items never show a sharing popup.
            if (_settings.OnlyClaimCollectionItems || IsCityWithPuzzle(context))
            {
                return TaskUtils.CompletedTask;
            }

            // Just-collected items take precedence over AlwaysShowSharePopup. For a non-series
            // city, the series handler shows nothing and does not fall through to the always-show
            // branch.
            if (context.RewardsGrouping.HasJustCollectedItems)
            {
                return HandleSeriesCityCollectionCollectionItemsClaimedAsync(context.Controller, context.RewardsGrouping);
            }

            if (_settings.AlwaysShowSharePopup)
            {
                return HandleAlwaysShowSeriesCityCollectionCollectionItemsClaimedAsync(context.Controller, context.RewardsGrouping);
            }

            return TaskUtils.CompletedTask;
        }

        private Task ProcessCollectionItemsCollectedAsync(CollectionProcessingContext context)
        {
            if (_settings.OnlyClaimCollectionItems || IsCityWithPuzzle(context))
            {
                return TaskUtils.CompletedTask;
            }

            // Gold Plus completion takes precedence and shows the whole CollectionItems set.
            // Otherwise the popup appears only when the just-collected items belong to the current
            // tier.
            if (context.IsGoldPlusCollected)
            {
                return HandleGoldPlusItemsClaimedAsync(context.Controller, context.RewardsGrouping);
            }

            if (context.RewardsGrouping.HasJustCollectedItems && context.RewardsGrouping.AreCollectedItemsFromTheCurrentTier)
            {
                return HandleCollectionItemsClaimedAsync(context.Controller, context.RewardsGrouping);
            }

            return TaskUtils.CompletedTask;
        }

        private Task ProcessCollectionCompleteAsync(CollectionProcessingContext context)
        {
            // Unlike the sharing and items-claimed steps, this step ignores
            // OnlyClaimCollectionItems. It is skipped only when nothing was just completed or the
            // city is a puzzle city.
            if (!context.RewardsGrouping.HasCollectionJustCompleted || IsCityWithPuzzle(context))
            {
                return TaskUtils.CompletedTask;
            }

            return HandleCollectionCompleteAsync(context.Controller, context.RewardsGrouping);
        }

        private Task ProcessDuplicatesConvertAsync(CollectionProcessingContext context)
        {
            // The duplicate converter runs for every just-completed collection, including puzzle
            // cities and calls that only claim collection items.
            if (!context.RewardsGrouping.HasCollectionJustCompleted)
            {
                return TaskUtils.CompletedTask;
            }

            return HandleDuplicatesConvertAsync(context.Controller, context.RewardsGrouping);
        }
        
        private Task ShowWheelOfOffersAsync(CollectionProcessingContext context)
        {
            // This step depends only on ShowWheelOfOffers, so it runs in both the tournament flow
            // and the default flow.
            if (!_settings.ShowWheelOfOffers)
            {
                return TaskUtils.CompletedTask;
            }

            return _wheelOfOffersShowCommand.ExecuteAsync(context.Controller, context.RewardsGrouping.City.Id, context.Controller.ViewContext);
        }
        
        private Task ProcessNewTierAvailableAsync(CollectionProcessingContext context)
        {
            if (!context.RewardsGrouping.HasCollectionJustCompleted)
            {
                return Task.CompletedTask;
            }

            // Non-puzzle cities go through the tier popup that can return PlayClicked. Puzzle
            // cities fetch tier rewards and show the puzzle popup, which leaves context.Result at
            // Continue.
            if (context.RewardsGrouping.City.CollectionType != City.Models.CollectionType.Puzzle)
            {
                return HandleFullTierCollectionFirstlyCollectedAsync(context);
            }

            return HandlePuzzleTierCompleteAsync(context);
        }

        private async Task HandlePuzzleTierCompleteAsync(CollectionProcessingContext context)
        {
            // Requests the city's tier rewards through the communication service, using the
            // controller's StopToken.
            var result = await _collectionItemsCommunicationService.RequestGetTiersRewardsAsync(context.RewardsGrouping.City.Id, context.Controller.StopToken, "collection_puzzle_default");

            // Stops without a popup if the request was cancelled or the controller is stopping, so
            // result.Result is read only when neither is the case.
            if (result.IsCancelled || context.Controller.StopToken.IsCancellationRequested)
            {
                return;
            }

            // Maps each achievement id to its reward list. ToDictionary throws ArgumentException
            // if two tier entries share an AchievementId.
            var model = result.Result.TiersRewards.ToDictionary(x => x.AchievementId, x => x.Rewards);

            await _openPuzzleTierPopupCommand.ExecuteAsync(context.Controller, context.RewardsGrouping.City.Id, model);
        }

        private async Task HandleFullTierCollectionFirstlyCollectedAsync(CollectionProcessingContext context)
        {
            // Only cities with multiple collections open the next-tier popup. A single-collection
            // city sets Continue directly.
            if (context.RewardsGrouping.HasCityMultipleCollections)
            {
                var result = await HandleNewCollectionTierAvailableAsync(context.Controller, context.RewardsGrouping);
                context.Result = result;
            }
            else
            {
                context.Result = CollectionProcessingResult.Continue;
            }
        }

        /// <summary>
        /// Continue is the first member, and therefore the default value of
        /// CollectionProcessingContext.Result.
        /// </summary>
        private enum CollectionProcessingResult
        {
            Continue,
            PlayClicked
        }

        /// <summary>
        /// Mutable state shared by one group's flow steps. It is created per group in
        /// ProcessCollectionItemsClaimedAsync, written by the claim and new-tier steps, and read by
        /// the popup steps and by the caller after the flow ends.
        /// </summary>
        private sealed class CollectionProcessingContext
        {
            public ControllerBase Controller;
            public RewardsGrouping RewardsGrouping;
            public CollectionProcessingResult Result;
            public bool IsGoldPlusCollected;
        }
        #region UIFlow

        private Task HandleCollectionCompleteAsync(ControllerBase controller, RewardsGrouping rewardsGrouping)
        {
            return _showCollectionCompletePopupCommand.ExecuteAsync(controller, rewardsGrouping.City.Id,
                rewardsGrouping.CollectionCompelePopupRewards);
        }

        private Task HandleDuplicatesConvertAsync(ControllerBase controller, RewardsGrouping rewardsGrouping)
        {
            return _openBlitzyTreasureDuplicatesConverterCommand.ExecuteAsync(controller, rewardsGrouping.City.Id, rewardsGrouping.Rewards);
        }

        private async Task<CollectionProcessingResult> HandleNewCollectionTierAvailableAsync(ControllerBase controller,
            RewardsGrouping rewardsGrouping)
        {
            // Opens the city tier popup with no items, a false completion flag and no rewards,
            // passing IsUserAbleToPlayNowInCity from the stored settings.
            var result = await _openCityTierCollectionPopupCommand.ExecuteAsync(controller, rewardsGrouping.City.Id, null, false, null, _settings.IsUserAbleToPlayNowInCity);

            // Only a completed popup result equal to PlayClicked counts. An incomplete result or
            // any other value maps to Continue.
            if (result.IsCompleted && result.Result == Inventory.Popups.Tiers.Views.CityTierControllerResult.PlayClicked)
            {
                return CollectionProcessingResult.PlayClicked;
            }

            return CollectionProcessingResult.Continue;
        }

        private Task HandleCollectionItemsClaimedAsync(ControllerBase controller, RewardsGrouping rewardsGrouping)
        {
            // Shows only the newly collected items, together with the just-completed flag and the
            // group's full rewards.
            return _openCityTierCollectionPopupCommand.ExecuteAsync(controller, rewardsGrouping.City.Id,
                rewardsGrouping.JustCollectedItems, rewardsGrouping.HasCollectionJustCompleted, rewardsGrouping.Rewards, true);
        }

        private Task HandleSeriesCityCollectionCollectionItemsClaimedAsync(ControllerBase controller, RewardsGrouping rewardsGrouping)
        {
            var positiveAmountCollectionsRewards = rewardsGrouping.PositiveAmountCollectionRewards;

            // Sharing needs a series city and at least one positive-amount reward. Otherwise a
            // completed task is returned and no popup shows.
            return rewardsGrouping.City.IsSeries && !positiveAmountCollectionsRewards.IsNullOrEmpty()
                ? _collectionSharingCommand.ExecuteAsync(controller, rewardsGrouping.City.Id, positiveAmountCollectionsRewards, rewardsGrouping.Collection)
                : TaskUtils.CompletedTask;
        }

        private Task HandleAlwaysShowSeriesCityCollectionCollectionItemsClaimedAsync(ControllerBase controller, RewardsGrouping rewardsGrouping)
        {
            var positiveAmountCollectionsRewards = rewardsGrouping.PositiveAmountCollectionRewards;

            // Shows the same sharing popup as the series handler but without the IsSeries check.
            // It is used when AlwaysShowSharePopup is set.
            return !positiveAmountCollectionsRewards.IsNullOrEmpty()
                ? _collectionSharingCommand.ExecuteAsync(controller, rewardsGrouping.City.Id, positiveAmountCollectionsRewards, rewardsGrouping.Collection)
                : TaskUtils.CompletedTask;
        }

        private Task HandleGoldPlusItemsClaimedAsync(ControllerBase controller, RewardsGrouping rewardsGrouping)
        {
            // Passes every collection item with the completion flag set to true and no rewards.
            return _openCityTierCollectionPopupCommand.ExecuteAsync(controller, rewardsGrouping.City.Id,
                rewardsGrouping.CollectionItems, true, null, true);
        }

        #endregion

        /// <summary>
        /// True when the group's city uses the Puzzle collection type. The sharing, items-claimed
        /// and collection-complete steps skip their popups for such cities.
        /// </summary>
        private static bool IsCityWithPuzzle(CollectionProcessingContext context) => context.RewardsGrouping.City.CollectionType == City.Models.CollectionType.Puzzle;
    }

    /// <summary>
    /// Returned by ExecuteAsync. The field defaults, CityId 0 and ShouldOpenCityPostcard false, are
    /// what comes back when no group produced PlayClicked.
    /// </summary>
    public class CollectCollectionRewardsResult
    {
        public int CityId;
        public bool ShouldOpenCityPostcard;
    }
}
