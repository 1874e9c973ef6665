/*
 * Runs the city tier popup as a child controller and reports how it was dismissed. OnInitialize
 * creates the popup view and fills it in three steps: texts from the configurator, a collections
 * table hosted by a child CollectionsTableController, and a linear rewards table for the current
 * tier. OnStart shows the popup without tap-outside dismissal, waits for its boolean operation,
 * optionally shares a feed post of the claimed items, and completes with a
 * CityTierControllerResult. The popup created in OnInitialize is owned here and disposed in
 * OnDispose. Constants holds every string template the configurator formats.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using System.Collections.Generic;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Tiers;
using BB.Features.CollectionItems;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Inventory.Popups.Tiers.Views;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Utils;
using Core;
using Monosyne;
using BB.UI.ShowingBehavior;
using static BB.Features.CollectionItems.CollectionItemsTableConverter;
using Monosyne.Layouts.Segments;

namespace BB.Features.Inventory.Popups.Tiers
{
    public class CityTierPopupController : ControllerWithResultBase<CityTierControllerResult>
    {
        /// <summary>
        /// Input supplied by whoever opens the popup; CityId and CurrentTier are dereferenced
        /// during setup, so both must be set. ClaimedCollectionItems is highlighted in the table
        /// and is what gets shared.
        /// </summary>
        public class Parameters
        {
            public int CityId;
            public ITier CurrentTier;
            public CollectionItem[] ClaimedCollectionItems;
            public RewardModel[] Rewards;
            public bool IsTierCollectionCollected;
            public bool IsUserAbleToPlayNowInCity;
        }
        
        private readonly Parameters _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IRewardsTableViewFactory _rewardsTableViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        
        private readonly GameSession _gameSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly ICityTierPopupConfigurator _cityTierPopupConfigurator;
        private readonly ICityFacade _cityFacade;
        private ICityTierPopup _popup;

        /// <summary>
        /// Passed to the rewards table factory; only these four coin and credit reward types have
        /// an entry, each set to TextModes.None.
        /// </summary>
        private readonly Dictionary<RewardType, TextModes> _rewardsTextModesSettings = new Dictionary<RewardType, TextModes>
            {
                {RewardType.Coins, TextModes.None},
                {RewardType.DailyCoins, TextModes.None},
                {RewardType.Credits, TextModes.None},
                {RewardType.DailyCredits, TextModes.None}
            };

        public CityTierPopupController(Parameters parameters,
            IUiFactory uiFactory,
            IRewardsTableViewFactory rewardsTableViewFactory,
            IShowPopupCommand showPopupCommand,
            Func<int, ICityFacade> cityFacadeFactory,
            GameSession gameSession, 
            ICreateControllerCommand createControllerCommand,
            IFeedpostSharingCommand feedpostSharingCommand,
            ICityTierPopupConfigurator cityTierPopupConfigurator)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
            _rewardsTableViewFactory = rewardsTableViewFactory;
            _showPopupCommand = showPopupCommand;
            _gameSession = gameSession;
            _createControllerCommand = createControllerCommand;
            _feedpostSharingCommand = feedpostSharingCommand;
            _cityTierPopupConfigurator = cityTierPopupConfigurator;
            // Resolved once per controller from the factory, keyed by the city id.
            _cityFacade = cityFacadeFactory(_parameters.CityId);
        }

        /// <summary>
        /// The popup must exist before SetupPopup, since all three setup steps write into it.
        /// </summary>
        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<ICityTierPopup>();
            SetupPopup();
        }

        /// <summary>
        /// Runs the configurator, then the collections table, then the rewards table, all against
        /// the popup created in OnInitialize.
        /// </summary>
        private void SetupPopup()
        {
            _cityTierPopupConfigurator.Configure(_popup, _parameters);
            SetupCollectionsTable();
            SetupRewardsTable();
        }

        protected override async void OnStart()
        {
            // The awaited value is the popup's OperationResult<bool>, which
            // GetControllerResultAsync maps to the controller's result.
            var popupOperation = await _showPopupCommand.ShowPopupAsync(this, _popup, ShowingBehaviors.DefaultNoTapOutside);
            var controllerResult = await GetControllerResultAsync(popupOperation);
            // Reached only after any share command has finished, because GetControllerResultAsync
            // awaits it.
            Complete(controllerResult);
        }

        protected override void OnStop()
        {
            // noop
        }

        protected override void OnDispose()
        {
            // The popup is created in OnInitialize; disposing here relies on initialization having
            // run.
            _popup.Dispose();
        }

        private void SetupCollectionsTable()
        {
            // As the bottom part of the content shifts above the table view, it resizes, hence we need to retrieve
            // this size after the placeholders have been added.
            var collectionSize = (CollectionSize)_gameSession.Collections[_parameters.CityId]
                .GetSortedItems(_parameters.CurrentTier.Number)
                .Length;
            var tableViewSize = _popup.GetPlaceholderSize(collectionSize);
            var tableViewParameters = CalculateCollectionTableParameters(collectionSize, tableViewSize);

            // The slider is shown without its arrow and with its buttons disabled.
            var tableSliderParameters = new CollectionItemsTableSliderParameters
            {
                IsArrowActive = false,
                AreButtonsEnabled = false
            };
            // The items just claimed are passed for highlighting; each cell shows the item, its
            // amount and an accent badge.
            var collectionsTableParameters = new CollectionsTableController.Parameters
            {
                CityId = _parameters.CityId,
                GameSession = _gameSession,
                ParentView = _popup,
                TableViewParameters = tableViewParameters,
                CollectionItemsViewOptions = CollectionItemViewOptions.CollectionItem | CollectionItemViewOptions.Amount | CollectionItemViewOptions.AccentBadge,
                TableSliderParameters = tableSliderParameters,
                CollectionItemsToHighlight = _parameters.ClaimedCollectionItems,
            };
            _createControllerCommand.CreateAndAddController<CollectionsTableController, CollectionsTableController.Parameters>(this,
                collectionsTableParameters, null, null, Canvas);
        }

        private void SetupRewardsTable()
        {
            _popup.ShowRewardsLabel();
            
            // Only currency and star rewards of the current tier are shown; GetRewards filters out
            // other categories.
            var rewards = _parameters.CurrentTier
                .GetRewards(RewardCategories.Currency | RewardCategories.Stars)
                .ToArray();

            // Built to the popup's rewards placeholder and per-reward sizes with a fit strategy
            // and a linear strategy, using the text-mode map above.
            var rewardsTableView = _rewardsTableViewFactory.CreateLinear(
                    _popup.RewardsPlaceholderSize,
                    _popup.RewardSize,
                    new FitStrategy(),
                    new LinearStrategy(),
                    _rewardsTextModesSettings
                );

            rewardsTableView.AddRewards(rewards, RewardDestination.Default);
            _popup.SetRewardsView(rewardsTableView);
        }

        private static CollectionItemsTableParameters CalculateCollectionTableParameters(CollectionSize collectionSize,
            Size tableSize)
        {
            // ToTable maps this popup as owner plus the item count to a minimum cell width and
            // height; FromMinItemSize derives the table parameters from those minimums and the
            // placeholder's width and height.
            var (minItemWidth, minItemHeight) = ToTable(CollectionItemsTableOwner.CityTierPopup, collectionSize);
            return CollectionItemsTableParameters.FromMinItemSize(minItemWidth,
                minItemHeight,
                tableSize.Width,
                tableSize.Height);
        }

        /// <summary>
        /// Three outcomes: an operation that did not complete gives Closed; a completed one gives
        /// PlayClicked or ContinueClicked depending only on IsUserAbleToPlayNowInCity, whatever the
        /// popup mode or button text. A true result additionally shares a feed post before
        /// returning.
        /// </summary>
        private async Task<CityTierControllerResult> GetControllerResultAsync(OperationResult<bool> operation)
        {
            if (operation.IsCompleted)
            {
                if (operation.Result)
                {
                    // The post lists the ids of every claimed item in array order; the share is
                    // awaited so it finishes before the controller completes.
                    var feedpostModel = Feedpost.CollectionList(_parameters.ClaimedCollectionItems.Select(x => x.Id).ToArray());
                    await _feedpostSharingCommand.ExecuteAsync(this, feedpostModel);
                }

                return _parameters.IsUserAbleToPlayNowInCity ? CityTierControllerResult.PlayClicked : CityTierControllerResult.ContinueClicked;
            }

            return CityTierControllerResult.Closed;
        }
    }

    /// <summary>
    /// Display strings for the tier popup; {0} and {1} are string.Format slots filled by the
    /// configurator with an item name, tier, item count, tier name or city name.
    /// </summary>
    public class Constants
    {
        // Next tier popup
        public const string NextTierHeaderTextTemplate = "{0} Collection Open!";
        /// <summary>
        /// {0} is the new tier's item count, {1} the city name.
        /// </summary>
        public const string NextTierSubheaderTextTemplate = "You can now collect {0} new items in {1} & win more prizes!";
        public const string NextTierButtonTextPlay = "Play Now!";
        public const string NextTierButtonTextContinue = "Continue";

        // Gold plus popup
        public const string NextTierHeaderTextContinue = "Continue to Play!";
        public const string NextTierSubheaderTextTemplateContinue = "Find these items again and earn the following rewards:";

        // Collection items collected popup
        public const string CollectionItemsCollectedHeaderTextTemplate = "{0} Won!";
        public const string CollectionItemsCollectedSubHeaderText = "Get the remaining items to collect this set's rewards!";
        public const string CollectionItemsCollectedLastItemSubHeaderTextTemplate = "You can now turn in these {0} items for this set's rewards!";
        /// <summary>
        /// {0} is the item count, {1} the tier name; used only when the city has multiple
        /// collections.
        /// </summary>
        public const string CollectionItemsCollectedLastItemWithTierSubHeaderTextTemplate = "You can now turn in these {0} {1} items for this set's rewards!";
        public const string CollectionItemsCollectedButtonTextContinue = "Continue";
        public const string CollectionItemsCollectedButtonTextTurnIn = "Turn In!";
        public const string CollectionItemsCollectedButtonTextTradeIn = "Trade In!";
        /// <summary>
        /// Tournament variant of the last-item message; {0} is the item count.
        /// </summary>
        public const string CollectionItemsCollectedTournamentSubHeader = "Trade in all {0} items for this set's rewards!";
    }
}
