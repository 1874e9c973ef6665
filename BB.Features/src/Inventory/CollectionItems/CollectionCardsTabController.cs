/*
 * Runs the card collection tab of the inventory for one city. OnInitialize creates the tab view
 * and reads the city's current tier. It sizes a grid from the collection size and the view's
 * placeholder, then adds a CollectionsTableController on the Canvas and a
 * CityTiersInformationController in the view's rewards placeholder. OnStart awaits the collection
 * pass widget presenter, which is skipped for Slots cities, then subscribes to view and producer
 * events and adds the view to the Canvas; OnStop undoes each of these steps. The field
 * _currentTier is shared state: LevelChanged updates it and tier-completion events read it.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.CollectionItems;
using BB.Features.CollectionPass.InventoryWidget;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Inventory.Events;
using BB.Features.Models.Collections;
using BB.Features.Stars;
using BB.Features.Stars.Models;
using BB.Features.Stars.Views;
using BB.Features.User.Inventory.CitiesCompleted;
using Ioc;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;

namespace BB.Features.Inventory.CollectionItems
{
    public class CollectionCardsTabController : ControllerBase
    {
        /// <summary>
        /// Inputs supplied by whoever creates this controller; the city facade is also copied into
        /// its own field by the constructor.
        /// </summary>
        public class Parameters
        {
            public readonly GameSession GameSession;
            public readonly ICityFacade CityFacade;

            public Parameters(ICityFacade cityFacade, GameSession gameSession)
            {
                CityFacade = cityFacade;
                GameSession = gameSession;
            }
        }

        private readonly InventoryInfo _inventoryInfo;
        private readonly Parameters _parameters;
        private readonly ICityFacade _cityFacade;

        private readonly ICollectionItemsTabViewFactory _viewFactory;
        private readonly IInventoryCollectionItemViewOptionsProvider _viewOptionsProvider;
        private readonly ICollectionPassInventoryWidgetPresenter _collectionPassInventoryWidgetPresenter;
        private readonly IStarsProgressEventProducer _starsProgressEventProducer;
        private readonly IStarsProgressViewFactory _starsProgressViewFactory;

        private readonly global::BB.Commands.ICreateControllerCommand _createControllerCommand;
        private readonly ICitiesCompletedEventProducer _citiesCompletedEventProducer;
        /// <summary>
        /// Set only in OnInitialize, so OnStart, OnStop and OnDispose depend on initialization
        /// having run first.
        /// </summary>
        private ICollectionCardsTabView _view;
        /// <summary>
        /// The tier the view is showing: it starts as the city's current tier and then follows the
        /// view's LevelChanged event.
        /// </summary>
        private ITier _currentTier;

        public CollectionCardsTabController(InventoryInfo inventoryInfo,
            Parameters parameters,
            ICollectionItemsTabViewFactory viewFactory,
            IInventoryCollectionItemViewOptionsProvider viewOptionsProvider,
            ICollectionPassInventoryWidgetPresenter collectionPassInventoryWidgetPresenter,
            global::BB.Commands.ICreateControllerCommand createControllerCommand,
            IStarsProgressEventProducer starsProgressEventProducer,
            IStarsProgressViewFactory starsProgressViewFactory,
            ICitiesCompletedEventProducer citiesCompletedEventProducer)
        {
            _inventoryInfo = inventoryInfo;
            _parameters = parameters;
            _viewFactory = viewFactory;
            _viewOptionsProvider = viewOptionsProvider;
            _collectionPassInventoryWidgetPresenter = collectionPassInventoryWidgetPresenter;
            _cityFacade = parameters.CityFacade;
            _createControllerCommand = createControllerCommand;
            _starsProgressEventProducer = starsProgressEventProducer;
            _starsProgressViewFactory = starsProgressViewFactory;
            _citiesCompletedEventProducer = citiesCompletedEventProducer;
        }

        protected override void OnInitialize()
        {
            _view = _viewFactory.CreateCollectionCardsTabView(_inventoryInfo.Mode, _cityFacade);
            _currentTier = _cityFacade.TiersInfo.GetCurrentTier();

            CollectionSize collectionSize = _cityFacade.Collection.Size;
            // The placeholder depends on the collection size and bounds the grid that
            // CalculateTableParameters fits square cells into.
            Size tableSize = _view.GetPlaceholderSize(collectionSize);
            CollectionItemsTableParameters tableParameters = CalculateTableParameters(collectionSize, tableSize);

            CollectionItemsTableSliderParameters tableSliderParameters = new CollectionItemsTableSliderParameters
            {
                IsArrowActive = true,
                AreButtonsEnabled = true, 
            };
            CollectionItemViewOptions viewOptions = _viewOptionsProvider.Get(_inventoryInfo.Mode, _cityFacade);
            // Only in InventoryMode.User does the table subscribe to collection item changes; any
            // other mode passes false.
            CollectionsTableController.Parameters controllerParameters = new CollectionsTableController.Parameters
            {
                CityId = _cityFacade.City.Id,
                GameSession = _parameters.GameSession,
                ParentView = _view,
                TableViewParameters = tableParameters,
                CollectionItemsViewOptions = viewOptions,
                TableSliderParameters = tableSliderParameters,
                SubscribeOnCollectionItemsChanged = _inventoryInfo.Mode == InventoryMode.User,
                CollectionItemsChannelJoined = CollectionItemsChannelJoined.Inventory,
                CityCategory = _cityFacade.City.Category,
                InventoryMode = _inventoryInfo.Mode
            };
            // The table controller is attached to this controller's Canvas rather than to the
            // view's placeholders.
            _createControllerCommand.CreateAndAddController<CollectionsTableController, CollectionsTableController.Parameters>(this, controllerParameters,
                null, null, Canvas);

            // The current tier's number is cast directly to CityTier to choose the first tab, so
            // tier numbers must line up with CityTier values.
            InitializeTierInformation((CityTier)_currentTier.Number);
        }

        /// <summary>
        /// Runs as async void, so subscribing to events and adding the view happen only after the
        /// widget presenter start has completed.
        /// </summary>
        protected override async void OnStart()
        {
            await StartCollectionPassWidgetPresenterAsync();
            // The controller can be stopped or disposed during the await; returning here avoids
            // attaching handlers and showing a view for a dead controller.
            if (IsControllerDead)
            {
                return;
            }

            _collectionPassInventoryWidgetPresenter.WidgetStateChanged += OnCollectionPassWidgetStateChanged;
            _view.BackButtonClicked += OnBackButtonClicked;

            _view.LevelChanged += OnCurrentTierChanged;

            _starsProgressEventProducer.ProgressAdded += OnCityProgressChanged;

            _citiesCompletedEventProducer.OnTierCompleted += OnTierCompleted;

            // The view is added last, after every handler is attached.
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);

            _view.BackButtonClicked -= OnBackButtonClicked;
            _view.LevelChanged -= OnCurrentTierChanged;

            _collectionPassInventoryWidgetPresenter.WidgetStateChanged -= OnCollectionPassWidgetStateChanged;

            _starsProgressEventProducer.ProgressAdded -= OnCityProgressChanged;

            _citiesCompletedEventProducer.OnTierCompleted -= OnTierCompleted;

            // For Slots cities the presenter was never started, so it is only stopped for other
            // city types.
            if (_cityFacade.Type != CityType.Slots)
            {
                _collectionPassInventoryWidgetPresenter.Stop();
            }
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private void OnBackButtonClicked()
        {
            // Dispatched as a bubbling event, so an ancestor controller handles hiding this tab.
            DispatchBubblingEvent(new HideCollectionItemsEvent());
        }

        private void OnCurrentTierChanged(CityTier cityTier)
        {
            // Keeps _currentTier in step with the view. For example, choosing Silver looks up the
            // tier numbered (int)CityTier.Silver.
            _currentTier = _cityFacade.TiersInfo.GetTier((int)cityTier);
        }

        /// <summary>
        /// The completed tier argument is ignored; the check uses the tier currently shown instead.
        /// </summary>
        void OnTierCompleted(int cityId, ITier _)
        {
            // Events for other cities are skipped. On a match, the shown tier must be in the
            // recomplete state before the view refreshes and a CityCompletedEvent is dispatched
            // down to children.
            if (cityId == _cityFacade.City.Id
                && _currentTier.IsInRecompleteState())
            {
                _view.RefreshAfterLastTierCompleted(_currentTier);
                DispatchDivingEvent(CityCompletedEvent.Default);
            }
        }

        /// <summary>
        /// Switches the reward area between the collection pass look and the default look whenever
        /// the presenter reports a change.
        /// </summary>
        private void OnCollectionPassWidgetStateChanged()
        {
            if (_collectionPassInventoryWidgetPresenter.IsWidgetActive)
            {
                _view.ShowCollectionPassRewardWidgetState();
            }
            else
            {
                _view.ShowDefaultRewardWidgetState();
            }
        }

        /// <summary>
        /// The added amount is ignored. For this city, a new stars view is built from the facade's
        /// full progress info and handed to the tab view.
        /// </summary>
        private void OnCityProgressChanged(int cityId, int _)
        {
            if (_cityFacade.City.Id == cityId)
            {
                StarsProgressInfo starsProgressInfo = _cityFacade.GetStarsProgressInfo();
                IStarsProgressView starsView = _starsProgressViewFactory.Create(starsProgressInfo);
                _view.SetStarsProgressView(starsView);
            }
        }

        /// <summary>
        /// Converts the collection size into inventory rows and columns, then fits square cells.
        /// Example: 3 rows and 4 columns in 800x500 give min(200, 166) = 166-pixel cells.
        /// </summary>
        private static CollectionItemsTableParameters CalculateTableParameters(CollectionSize size, Size tableSize)
        {
            (int rowsCount, int columnsCount) = CollectionItemsTableConverter.ToTable(CollectionItemsTableOwner.Inventory, size);
            return CollectionItemsTableParameters.FromMinItemSize(rowsCount, columnsCount, tableSize.Width, tableSize.Height);
        }

        private void InitializeTierInformation(CityTier cityTier)
        {
            // The view is passed as NotifyLevelChanged, and OnStart subscribes to that same view's
            // LevelChanged event.
            var parameters = new CityTiersInformationController.Parameters
            {
                CityId = _cityFacade.City.Id,
                InitialTab = cityTier,
                NotifyLevelChanged = _view,
                RewardSize = _view.RewardSize,
                CompletionViewPlaceholder = _view.CompletionViewPlaceholder
            };
            // The tier information controller is placed inside the view's RewardsPlaceholder, not
            // on the Canvas.
            _createControllerCommand.CreateAndAddController<CityTiersInformationController, CityTiersInformationController.Parameters>(this,
                parameters, null, null, _view.RewardsPlaceholder);
        }

        private async Task StartCollectionPassWidgetPresenterAsync()
        {
            // Slots cities have no collection pass widget, so the presenter is never started for
            // them.
            if (_cityFacade.Type == CityType.Slots)
            {
                return;
            }

            // StopToken is passed so the start is tied to this controller's lifetime.
            await _collectionPassInventoryWidgetPresenter.StartAsync(_view.CollectionPassPlaceholder, ViewContext, StopToken);
            // The controller may have died during the await, so the view switches state only if it
            // is still alive; later changes arrive through WidgetStateChanged once OnStart
            // subscribes.
            if (_collectionPassInventoryWidgetPresenter.IsWidgetActive && IsControllerAlive)
            {
                _view.ShowCollectionPassRewardWidgetState();
            }
        }
    }
}
