/*
 * Drives the cards rack in the bingo room's history rack. It builds the rack view, hangs it on the
 * layout's history_rack node, and keeps the view's collection progress in step with the city's
 * collection tiers. When the city collection has items, OnStart creates a collections table
 * controller sized for the rack and wires the cards button; otherwise the rack is disabled.
 * Progress is refreshed when a collection item is added or the slider picks another tier. Room
 * events switch between this rack and the balls rack. OnStop undoes every subscription OnStart
 * made and detaches the view.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.HistoryRack.Common;
using BB.Bingo.RoomModules.HistoryRack.Common.Communication.Services;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CollectionItems;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models;
using BB.Features.Models.Collections;
using BB.Features.User.Inventory.Collections;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HistoryRack.Cards
{
    internal class CollectionRackController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IHistoryRackAnimator _historyRackAnimator;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly IHistoryRackInfoProvider _infoProvider;
        private readonly IHistoryRackCommunicationService _communicationService;
        private readonly ICityFacade _cityFacade;

        /// <summary>
        /// Set only when the table controller was created; it stays null for an empty collection or
        /// a failed creation.
        /// </summary>
        private CollectionsTableController _collectionsTableController;
        private ICollectionRackView _rackView;

        public CollectionRackController(
            IUiFactory uiFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession,
            ICreateControllerCommand createCreateControllerCommand,
            Func<int, ICityFacade> cityFacadeFactory,
            IHistoryRackAnimator historyRackAnimator,
            ICollectionsEventProducer collectionsEventProducer,
            IHistoryRackInfoProvider infoProvider,
            IHistoryRackCommunicationService communicationService
            )
        {
            _uiFactory = uiFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
            _createControllerCommand = createCreateControllerCommand;
            _historyRackAnimator = historyRackAnimator;
            _collectionsEventProducer = collectionsEventProducer;
            _infoProvider = infoProvider;
            _communicationService = communicationService;
            // The facade is built once, for the city id the session holds at construction.
            _cityFacade = cityFacadeFactory(_bingoSession.City.Id);
        }

        /// <summary>
        /// The view exists from initialization until dispose; OnStart and OnStop only attach and
        /// detach it.
        /// </summary>
        protected override void OnInitialize()
        {
            _rackView = _uiFactory.Create<ICollectionRackView>();
        }

        protected override void OnDispose()
        {
            _rackView.Dispose();
        }

        /// <summary>
        /// Subscriptions are made before the first await, so they are in place while the table is
        /// being built. The visibility set at the end comes from the info model, whatever the
        /// collection state.
        /// </summary>
        protected override async void OnStart()
        {
            _eventAggregator.Room.OnShowBallsRack.Subscribe(OnShowBallsRack);
            _rackView.LevelChanged += RackViewOnLevelChanged;
            _collectionsEventProducer.Added += OnCollectionItemAdded;
            _bingoRoomLayoutView.GetNode<ContainerNode>("history_rack").AddChild(_rackView);
            var collection = _cityFacade.Collection;
            if (collection.HasItems())
            {
                // The table is awaited before progress is set and before the button gets its
                // handler, so the button has no click handler while the table loads.
                await SetupCollectionsTableAsync(collection.Size);
                SetupCollectionProgress(_cityFacade.TiersInfo.GetCityTierInfo().CurrentCollectionTier);

                _rackView.CardsBtn.Clicked += OnCardsBtnClick;
            }
            else
            {
                _rackView.Disable();
            }

            if (_infoProvider.InfoModel.IsCollectionRackShowed)
            {
                _rackView.Show();
            }
            else
            {
                _rackView.Hide();
            }
        }

        protected override void OnStop()
        {
            // Detaches the view from the same history_rack node OnStart attached it to; the view
            // itself is disposed only in OnDispose.
            _eventAggregator.Room.OnShowBallsRack.Unsubscribe(OnShowBallsRack);
            _collectionsEventProducer.Added -= OnCollectionItemAdded;
            _rackView.LevelChanged -= RackViewOnLevelChanged;
            _rackView.CardsBtn.Clicked -= OnCardsBtnClick;
            
            _bingoRoomLayoutView.GetNode<ContainerNode>("history_rack").RemoveChild(_rackView);
        }

        /// <summary>
        /// Always uses the city's current tier, not a tier the slider may have selected.
        /// </summary>
        private void OnCollectionItemAdded(CollectionItem item)
        {
            SetupCollectionProgress(_cityFacade.TiersInfo.GetCityTierInfo().CurrentCollectionTier);
        }

        private void RackViewOnLevelChanged(CityTier cityTier)
        {
            SetupCollectionProgress(cityTier);
        }

        /// <summary>
        /// Raises the room's show-cards event first, then shows this rack.
        /// </summary>
        private void OnCardsBtnClick()
        {
            _eventAggregator.Room.OnShowCardsRack.Raise();
            _rackView.Show();
        }
        
        /// <summary>
        /// Converts the collection size into a column and row count for the bingo-game table owner,
        /// then fits that grid into the placeholder's width and height.
        /// </summary>
        private static CollectionItemsTableParameters CalculateTableParameters(CollectionSize size, Size tableSize)
        {
            var (columns, rows) = CollectionItemsTableConverter.ToTable(CollectionItemsTableOwner.BingoGame, size);
            return CollectionItemsTableParameters.FromTableSize(columns, rows, tableSize.Width, tableSize.Height);
        }
        
        private async Task SetupCollectionsTableAsync(CollectionSize size)
        {
            OperationResult<CollectionsTableController> createTableResult = await CreateCollectionsTableControllerAsync(size);

            if (createTableResult.IsCompleted)
            {
                _collectionsTableController = createTableResult.Result;
                AddController(_collectionsTableController);
            }
        }

        /// <summary>
        /// The placeholder, and so the table area, depends on collection size; Medium and Big share
        /// one placeholder. Items get the Champ foreground once all collection tiers are completed,
        /// and the Lock foreground before that. The controller is created under this view context
        /// with StopToken, so creation ends if this controller stops.
        /// </summary>
        private async Task<OperationResult<CollectionsTableController>> CreateCollectionsTableControllerAsync(CollectionSize collectionSize)
        {
            Size placeholderSize = _rackView.GetPlaceholderSize(collectionSize);
            CollectionItemsTableParameters tableParameters = CalculateTableParameters(collectionSize, placeholderSize);
            var sliderParameters = new CollectionItemsTableSliderParameters
            {
                IsArrowActive = true,
                AreButtonsEnabled = true
            };

            var collectionForegroundType = _cityFacade.TiersInfo.AllCollectionTiersCompleted()
                ? CollectionItemForegroundType.Champ
                : CollectionItemForegroundType.Lock;

            var controllerParameters = new CollectionsTableController.Parameters
            {
                CityId = _bingoSession.City.Id,
                GameSession = _bingoSession.Game,
                ParentView = _rackView,
                TableViewParameters = tableParameters,
                CollectionItemsViewOptions = CollectionItemViewOptions.Locked | CollectionItemViewOptions.Grayscale | CollectionItemViewOptions.Collected,
                TableSliderParameters = sliderParameters,
                CollectionForegroundType = collectionForegroundType,
                CollectionItemsChannelJoined = CollectionItemsChannelJoined.Outgame,
                CityCategory = _bingoSession.City.Category
            };

            return await _createControllerCommand.CreateControllerAsync<CollectionsTableController, CollectionsTableController.Parameters>(
                controllerParameters,
                viewContext: ViewContext,
                contentProvider: Canvas,
                stopToken: StopToken
            );
        }

        /// <summary>
        /// Shows the collected count over the total for the given tier's progress.
        /// </summary>
        private void SetupCollectionProgress(CityTier cityTier)
        {
            CollectionProgress progress = _cityFacade.TiersInfo.GetCollectionProgress(cityTier);
            _rackView.SetCollectionProgress(progress.TotalCount, progress.CollectedCount);
        }

        /// <summary>
        /// Hides this rack when the balls rack is requested.
        /// </summary>
        private void OnShowBallsRack()
        {
            _rackView.Hide();
        }
    }
}
