/*
 * Shows the collection-puzzle tab of the inventory. On start it builds a puzzle panel into the tab
 * view's containers while a spinner overlay is shown, starts the collection pass widget presenter
 * and adds a controller for the tier rewards widget. After that it wires events and attaches the
 * view to the canvas. Puzzle piece clicks open an item popup, tier changes refresh tier data,
 * added collection items update the panel, and the back button raises a hide event. OnStop
 * detaches handlers and disposes the panel; OnDispose disposes the view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.CollectionPass.InventoryWidget;
using BB.Features.GiftCenter;
using BB.Features.Inventory.CollectionItems.Analytics;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Inventory.CollectionItems.Description;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Inventory.Events;
using BB.Features.Models.Collections;
using BB.Features.User.Inventory.Collections;
using Core;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles
{
	public class CollectionPuzzleTabController : ControllerBase
    {
	    private readonly ICollectionPuzzlePanelBuilder _puzzlePanelBuilder;
	    private readonly ICollectionItemsTabViewFactory _viewFactory;
	    private readonly InventoryInfo _inventoryInfo;
	    private readonly ViewContextFactory _viewContextFactory;
	    private readonly IOpenCollectionItemDescriptionCommand _openCollectionItemDescriptionCommand;
	    private readonly Func<IShowFriendCollectionItemCommand> _showFriendCollectionItemCommandFactory;
	    private readonly ICollectionItemsAnalytics _collectionItemsAnalytics;
	    private readonly ICollectionItemsDataRepository _collectionItemsDataRepository;
	    private readonly IInventoryCollectionItemViewOptionsProvider _viewOptionsProvider;
	    private readonly ICollectionsEventProducer _collectionsEventProducer;
	    private readonly IGiftCenterSettings _giftCenterSettings;
	    /// <summary>
	    /// Taken from the constructor parameters, it supplies the city id, category, collection and
	    /// tier info for every lookup in this controller.
	    /// </summary>
	    private readonly ICityFacade _cityFacade;
	    private readonly IControllerFactory _controllerFactory;
	    private readonly IOverlayFactory _overlayFactory;
	    private readonly Device.IDeviceInfo _deviceInfo;
	    private readonly ICollectionPassInventoryWidgetPresenter _collectionPassInventoryWidgetPresenter;
	    /// <summary>
	    /// Zero (the default int) means no tier was requested, so the city's current tier is used
	    /// instead; see CreatePuzzlePanelAsync.
	    /// </summary>
	    private readonly int _activeTierNumber;
	    private ICollectionPuzzleTabView _puzzleTabView;
	    /// <summary>
	    /// Set only after the async build in OnStart finishes, so it stays null if the controller
	    /// stops first; OnStop and OnCollectionItemAdded both check for that.
	    /// </summary>
	    private ICollectionPuzzlePanel _puzzlePanel;

	    public CollectionPuzzleTabController(Parameters parameters,
		    ICollectionPuzzlePanelBuilder puzzlePanelBuilder,
		    ICollectionItemsTabViewFactory viewFactory,
		    InventoryInfo inventoryInfo,
		    ViewContextFactory viewContextFactory,
		    Func<GameSession, ICollectionItemsDataRepository> collectionItemsDataRepositoryFactory,
		    IOpenCollectionItemDescriptionCommand openCollectionItemDescriptionCommand,
		    IInventoryCollectionItemViewOptionsProvider viewOptionsProvider,
		    ICollectionsEventProducer collectionsEventProducer,
		    IGiftCenterSettings giftCenterSettings,
		    Func<IShowFriendCollectionItemCommand> showFriendCollectionItemCommandFactory,
		    ICollectionItemsAnalytics collectionItemsAnalytics, IControllerFactory controllerFactory,
		    IOverlayFactory overlayFactory,
		    Device.IDeviceInfo deviceInfo,
		    ICollectionPassInventoryWidgetPresenter collectionPassInventoryWidgetPresenter) {
		    _puzzlePanelBuilder = puzzlePanelBuilder;
		    _viewFactory = viewFactory;
		    _inventoryInfo = inventoryInfo;
		    _viewContextFactory = viewContextFactory;
		    _openCollectionItemDescriptionCommand = openCollectionItemDescriptionCommand;
		    _showFriendCollectionItemCommandFactory = showFriendCollectionItemCommandFactory;
		    _collectionItemsAnalytics = collectionItemsAnalytics;
		    // The repository is built once per controller from the session in the parameters
		    // rather than being injected directly.
		    _collectionItemsDataRepository = collectionItemsDataRepositoryFactory(parameters.GameSession);
		    _controllerFactory = controllerFactory;
		    _viewOptionsProvider = viewOptionsProvider;
		    _overlayFactory = overlayFactory;
		    _deviceInfo = deviceInfo;
		    _collectionPassInventoryWidgetPresenter = collectionPassInventoryWidgetPresenter;
		    _collectionsEventProducer = collectionsEventProducer;
		    _giftCenterSettings = giftCenterSettings;
		    _cityFacade = parameters.CityFacade;
		    _activeTierNumber = parameters.ActiveTierNumber;
		}
		
		protected override void OnInitialize()
		{
			// The view is created here so it exists before OnStart reads its containers and before
			// OnStop and OnDispose touch it.
			_puzzleTabView = _viewFactory.CreateCollectionPuzzleTabView(_inventoryInfo.Mode, _cityFacade);
		}

		protected override async void OnStart()
		{
			// The spinner is disposed once panel creation finishes or throws, before the alive
			// checks run.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				_puzzlePanel = await CreatePuzzlePanelAsync(StopToken);
			}

			// The controller may have been stopped while awaiting; returning here leaves no
			// handlers attached and keeps the view off the canvas.
			if (IsControllerDead) {
				return;
			}

			await StartCollectionPassWidgetPresenterAsync();

			if (IsControllerDead) {
				return;
			}
			
			// This must follow panel creation, because the widget controller receives _puzzlePanel
			// and subscribes to its tier changes.
			CreatePuzzleTiersRewardWidgetController();
			
			_puzzlePanel.PuzzlePieceClicked += OnPuzzlePieceClicked;
			_puzzlePanel.OnCityTierChanged += OnCityTierChanged;
			_puzzleTabView.BackButtonClicked += OnBackButtonClicked;
			_collectionsEventProducer.Added += OnCollectionItemAdded;
			_collectionPassInventoryWidgetPresenter.WidgetStateChanged += OnCollectionPassWidgetStateChanged;
			// The view joins the canvas only after every earlier step has passed and all handlers
			// are attached.
			Canvas.AddChild(_puzzleTabView);
		}

		protected override void OnStop()
		{
			// Removing a C# handler that was never added does nothing, so these unsubscriptions do
			// no harm when OnStart returned early.
			Canvas.RemoveChild(_puzzleTabView);
			_collectionPassInventoryWidgetPresenter.WidgetStateChanged -= OnCollectionPassWidgetStateChanged;
			_puzzleTabView.BackButtonClicked -= OnBackButtonClicked;
			_collectionsEventProducer.Added -= OnCollectionItemAdded;
			_collectionPassInventoryWidgetPresenter.Stop();

			// Null when OnStop runs before the panel build has completed.
			if (_puzzlePanel != null) {
				_puzzlePanel.PuzzlePieceClicked -= OnPuzzlePieceClicked;
				_puzzlePanel.OnCityTierChanged -= OnCityTierChanged;
				_puzzlePanel.Dispose();
			}
		}

		protected override void OnDispose()
		{
			_puzzleTabView.Dispose();
		}

		private async void OnPuzzlePieceClicked(int tierNumber, int puzzleNumber)
		{
			// Loads view models for the clicked tier's sorted items. First throws
			// InvalidOperationException if no model has the clicked puzzle number.
			var models = _collectionItemsDataRepository.GetCollectionItemModels(_cityFacade.City.Id, _cityFacade.Collection.GetSortedItems(tierNumber));
			var selectedItem = models.First(vm => vm.Number == puzzleNumber);
			
			_collectionItemsAnalytics.ReportOpenCollectionItem(_cityFacade.City.Category, selectedItem.ItemId, null, CollectionItemsChannelJoined.Inventory);
		
			// The view context lives until the popup task completes and is then disposed.
			using (var viewContext = _viewContextFactory(Canvas, nameof(CollectionPuzzleTabController)))
			{
				await ShowCollectionItemsPopupAsync(viewContext, selectedItem, models);
			}
		}
		
		private void OnCityTierChanged(int tierNumber)
		{
			var tiersInfo = _cityFacade.TiersInfo;
			var currentTier = tiersInfo.GetTier(tierNumber);
			// The view needs both the selected tier and the tier before it.
			var previousTier = tiersInfo.GetPreviousTier(currentTier);
			
			_puzzleTabView.SetCityTiersData(currentTier, previousTier);
		}

		private async void OnCollectionItemAdded(CollectionItem item) {
			if (_puzzlePanel != null) {
				await _puzzlePanel.UpdatePuzzleItemAsync(item);
			}
		}
		
		private void OnBackButtonClicked()
		{
			DispatchBubblingEvent(new HideCollectionItemsEvent());
		}

		private void OnCollectionPassWidgetStateChanged()
		{
			if (_collectionPassInventoryWidgetPresenter.IsWidgetActive)
			{
				_puzzleTabView.ShowCollectionPassRewardWidgetState();
			}
			else
			{
				_puzzleTabView.ShowDefaultRewardWidgetState();
			}
		}

		private Task ShowCollectionItemsPopupAsync(IViewContext viewContext,
			CollectionItemViewModel selectedViewModel, CollectionItemViewModel[] viewModels) {
			// Owner mode runs the description command with the city id, collection number, item id
			// and category. Every other mode creates a new friend item command for each click.
			switch (_inventoryInfo.Mode)
			{
				case InventoryMode.Owner:
				{
					var parameters = new OpenCollectionItemDescriptionCommand.Parameters(_cityFacade.City.Id,selectedViewModel.CollectionNumber, selectedViewModel.ItemId, _cityFacade.City.Category);
					return _openCollectionItemDescriptionCommand.ExecuteAsync(this, viewContext, parameters);
				}
				default:
				{
					var command = _showFriendCollectionItemCommandFactory();
					return command.ExecuteAsync(this, viewContext, selectedViewModel, StopToken);
				}
			}
		}

		private Task<ICollectionPuzzlePanel> CreatePuzzlePanelAsync(System.Threading.CancellationToken token)
		{
			var viewOptions = _viewOptionsProvider.Get(_inventoryInfo.Mode, _cityFacade);
			// Gifts show on the puzzle only when the gift center is supported and the view options
			// include the Gift flag. For example, options without Gift give false even when the
			// gift center is supported.
			var supportsGift = _giftCenterSettings.SupportsGiftCenter && (viewOptions & CollectionItemViewOptions.Gift) != CollectionItemViewOptions.None;
			
			var puzzleContainerParameters = new PuzzleContainerParameters
			{
				PuzzleContainer = _puzzleTabView.PuzzleContainer,
				ShowAmountOnPuzzle = true,
				ShowHardToGetItemsOnPuzzle = true,
				ShowGiftOnPuzzle = supportsGift,
				Scale = PuzzleScaleType.HorizontalScaling
			};
			
			// Example: an ActiveTierNumber of 0 picks the city's current tier number, while 3
			// keeps tier 3.
			var defaultTierNumber = _activeTierNumber == default(int) ? _cityFacade.TiersInfo.GetCurrentTier().Number : _activeTierNumber;
			// WideXScreen gives enum value 1 and any other layout gives 0, which is passed as the
			// slider type.
			var sliderType = (CollectionPuzzleSliderType) (_deviceInfo.ScreenLayoutType == Device.ScreenLayoutType.WideXScreen ? 1 : 0);
			return _puzzlePanelBuilder
				.WithPuzzle(puzzleContainerParameters)
				.WithCounter(_puzzleTabView.CounterContainer)
				.WithSlider(_puzzleTabView.SliderContainer, sliderType: sliderType)
				.WithDefaultTier(defaultTierNumber).BuildAsync(_cityFacade, token);
		}

		private void CreatePuzzleTiersRewardWidgetController()
		{
			var parameters = new CollectionPuzzleTiersRewardWidgetController.Parameters(_cityFacade, _puzzleTabView, _puzzlePanel, _activeTierNumber);
			// The widget controller shares this controller's view context and canvas.
			var controller = _controllerFactory.CreateEx<CollectionPuzzleTiersRewardWidgetController,CollectionPuzzleTiersRewardWidgetController.Parameters >(parameters).WithContext(ViewContext).WithCanvas(Canvas).BuildBase();
			AddController(controller);
		}
		
		private async Task StartCollectionPassWidgetPresenterAsync()
		{
			await _collectionPassInventoryWidgetPresenter.StartAsync(_puzzleTabView.CollectionPassWidgetContainer, ViewContext, StopToken);
			
			// IsControllerAlive is checked because the presenter start is awaited. If the widget
			// is inactive, the view keeps its current reward state.
			if (_collectionPassInventoryWidgetPresenter.IsWidgetActive && IsControllerAlive)
			{
				_puzzleTabView.ShowCollectionPassRewardWidgetState();
			}
		}


	    /// <summary>
	    /// Carries the city facade, the session and the requested tier number, where 0 means no
	    /// tier was requested.
	    /// </summary>
	    public class Parameters {
		    public readonly ICityFacade CityFacade;
		    public readonly GameSession GameSession;
		    public readonly int ActiveTierNumber;

		    public Parameters(ICityFacade cityFacade, GameSession gameSession, int activeTierNumber) {
			    CityFacade = cityFacade;
			    GameSession = gameSession;
			    ActiveTierNumber = activeTierNumber;
		    }
	    }
    }
}
