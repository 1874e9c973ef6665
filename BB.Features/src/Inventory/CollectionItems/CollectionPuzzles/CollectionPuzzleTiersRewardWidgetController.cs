/*
 * Fills the tier rewards widget of the puzzle tab. OnInitialize picks the tier (the requested
 * number or the city's current tier) and shows its name, completion badge and earned date. OnStart
 * attaches the completion view, fetches the city's tier rewards and shows the current tier's
 * rewards. Only after that fetch succeeds does it subscribe to panel tier changes and tier
 * completion events, and each of these refreshes the tier display and its rewards from the cached
 * list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Tiers;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Inventory.CollectionItems.Communication.Service;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.User.Inventory.CitiesCompleted;
using Core;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles
{
    internal class CollectionPuzzleTiersRewardWidgetController : ControllerBase {
        
        private readonly ICollectionItemsCommunicationService _collectionItemsCommunicationService;
        private readonly ICityFacade _cityFacade;
        private readonly ICollectionPuzzleTabView _puzzleTabView;
        private readonly ICollectionPuzzlePanel _puzzlePanel;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IUiFactory _uiFactory;
        private readonly int _activeTierNumber;
        private readonly ICitiesCompletedEventProducer _citiesCompletedEventProducer;
        private IRewardsCompletionView _completionView;
        /// <summary>
        /// Filled once in OnStart from the request result. SetupTierRewardsAsync reads it, so it
        /// must be set before any refresh runs.
        /// </summary>
        private CollectionItemsTierRewardsModel[] _tiersRewards;
        /// <summary>
        /// The tier whose data the widget shows; it is replaced on each panel tier change.
        /// </summary>
        private ITier _currentTier;

        public CollectionPuzzleTiersRewardWidgetController(ICollectionItemsCommunicationService collectionItemsCommunicationService,
	        Parameters parameters,
	        ISetupRewardsComponentCommand setupRewardsComponentCommand,
	        IUiFactory uiFactory,
	        ICitiesCompletedEventProducer citiesCompletedEventProducer)
        {
	        _collectionItemsCommunicationService = collectionItemsCommunicationService;
	        _setupRewardsComponentCommand = setupRewardsComponentCommand;
	        _uiFactory = uiFactory;
	        _cityFacade = parameters.CityFacade;
	        _puzzleTabView = parameters.TabView;
	        _puzzlePanel = parameters.PuzzlePanel;
	        _activeTierNumber = parameters.ActiveTierNumber;
	        _citiesCompletedEventProducer = citiesCompletedEventProducer;
        }
        
        protected override void OnInitialize()
        {
            _completionView = _uiFactory.Create<IRewardsCompletionView>();
            // Zero means no tier was requested, so the city's current tier is used, matching the
            // tab controller's default-tier rule.
            _currentTier = _activeTierNumber != default(int) ? _cityFacade.TiersInfo.GetTier(_activeTierNumber) : _cityFacade.TiersInfo.GetCurrentTier();
            SetupTier();
        }
        
        protected override async void OnStart()
        {
	        // Attached before the rewards request is awaited, so the badge and date set in
	        // OnInitialize do not wait on the request.
	        _puzzleTabView.SetCompletionView(_completionView);
	        
	        OperationResult<CollectionItemsGetTiersRewardsResultModel> result = await _collectionItemsCommunicationService.RequestGetTiersRewardsAsync(_cityFacade.City.Id, StopToken, "collection_puzzle_default");
	        
	        // IsCancelled also covers a failed request, so the result is read only after a
	        // successful one.
	        if (result.IsCancelled || IsControllerDead)
	        {
		        return;
	        }
	        
	        _tiersRewards = result.Result.TiersRewards;
	        
	        await SetupTierRewardsAsync();
	        
	        // SetupTierRewardsAsync is awaited, so the controller may have stopped in the
	        // meantime; handlers are attached only if it is still alive.
	        if (IsControllerDead)
	        {
		        return;
	        }
	        
	        // Subscribed only now, after _tiersRewards is set, so the handlers never run
	        // SetupTierRewardsAsync against a null list.
	        _puzzlePanel.OnCityTierChanged += OnCityTierChanged;
	        _citiesCompletedEventProducer.OnTierCompleted += OnTierCompleted;
        }

        protected override void OnStop()
        {
	        // Removing handlers that were never added does nothing, so this causes no problem when
	        // OnStart returned early.
	        _puzzlePanel.OnCityTierChanged -= OnCityTierChanged;
	        _citiesCompletedEventProducer.OnTierCompleted -= OnTierCompleted;
        }

        protected override void OnDispose()
        {
        }
        
        private async void OnCityTierChanged(int tierNumber)
        {
	        // The tier name, badge and date refresh synchronously, and the rewards load
	        // afterwards.
	        _currentTier = _cityFacade.TiersInfo.GetTier(tierNumber);
	        SetupTier();
	        await SetupTierRewardsAsync();
        }
        
        /// <summary>
        /// The completed-tier argument is ignored. The refresh happens only for this city and only
        /// when the shown tier is in recomplete state, and it updates the badge count, date and
        /// rewards.
        /// </summary>
        private async void OnTierCompleted(int cityId, ITier _)
        {
	        if (_cityFacade.City.Id == cityId && _currentTier.IsInRecompleteState())
	        {
		        SetupTier();
		        await SetupTierRewardsAsync();
	        }
        }

        private void SetupTier()
        {
	        _puzzleTabView.SetRewardsWidgetTierName(_currentTier.Name);
	        SetCompleteData();
	        SetEarnedDate();
        }


        private void SetCompleteData()
        {
	        // Example: a recomplete tier shows the recomplete state with a badge of
	        // GetCompleteCount, while any other tier shows its number and hides the badge.
	        if (_currentTier.IsInRecompleteState())
	        {
		        var count = _currentTier.GetCompleteCount();
		        _puzzleTabView.SetRewardsWidgetRecompleteTierState();
		        _completionView.ShowBadge(count);
	        }
	        else
	        {
		        _puzzleTabView.SetRewardsWidgetTierState(_currentTier.Number);
				_completionView.HideBadge();
	        }
        }
        
        private Task SetupTierRewardsAsync()
        {
	        var achievementId = _currentTier.GetAchievementId();
	        // First throws InvalidOperationException if no fetched entry matches the tier's
	        // achievement id.
	        var tierRewards = _tiersRewards.First(f => f.AchievementId == achievementId);
	        
	        return _setupRewardsComponentCommand.ExecuteAsync(_puzzleTabView.RewardsComponent, tierRewards.Rewards, StopToken);
        }
        
        private void SetEarnedDate()
        {
	        // Shows the collect date of the last earned achievement when there is one, and
	        // otherwise hides the date.
	        if (_currentTier.TryGetLastEarnedAchievement(out Achievement achievement))
	        {
		        _completionView.ShowDate(achievement.CollecteDate);
	        }
	        else
	        {
		        _completionView.HideDate();
	        }
        }

        public class Parameters
        {
	        public readonly ICityFacade CityFacade;
	        public readonly ICollectionPuzzleTabView TabView;
	        public readonly ICollectionPuzzlePanel PuzzlePanel;
	        public readonly int ActiveTierNumber;

	        /// <summary>
	        /// tierNumber is stored as ActiveTierNumber, where 0 means the city's current tier is
	        /// used.
	        /// </summary>
	        public Parameters(ICityFacade cityFacade, ICollectionPuzzleTabView tabView, ICollectionPuzzlePanel puzzlePanel, int tierNumber)
	        {
		        CityFacade = cityFacade;
		        TabView = tabView;
		        PuzzlePanel = puzzlePanel;
		        ActiveTierNumber = tierNumber;
	        }
        }
    }
}
