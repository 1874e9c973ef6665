/*
 * Drives the cards collection rack shown in the room layout's "history_rack" node. Initialization
 * creates the rack view and a child controller for collection pass indication. Start wires the
 * room, view and collection events and attaches the view. If the city collection has items, it
 * builds a collections table sized for the collection, shows tier progress and enables the cards
 * button; otherwise it disables the rack. Progress is recomputed from the city's tiers when an
 * item is added or when the view's level slider changes tier. Stop reverses the subscriptions and
 * detaches the view, and dispose disposes it.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards.Views;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.HistoryRack.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.CollectionItems;
using BB.Features.Common.Extension;
using BB.Features.CollectionPass.Indication;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.User.Inventory.Collections;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne;
using Ioc;

namespace BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards
{
    internal class CollectionRackController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly IHistoryRackInfoProvider _infoProvider;
        private readonly ICityFacade _cityFacade;
        private readonly ICollectionMechanicsViewFactory _collectionMechanicsViewFactory;

        /// <summary>
        /// Stays null when the collection is empty or table creation does not complete.
        /// </summary>
        private CollectionsTableController _collectionsTableController;
        private ICollectionRackView _rackView;

        public CollectionRackController(IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession,
            ICreateControllerCommand createCreateControllerCommand,
            Func<int, ICityFacade> cityFacadeFactory,
            ICollectionsEventProducer collectionsEventProducer,
            IHistoryRackInfoProvider infoProvider,
            ICollectionMechanicsViewFactory collectionMechanicsViewFactory
            )
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
            _createControllerCommand = createCreateControllerCommand;
            _collectionsEventProducer = collectionsEventProducer;
            _infoProvider = infoProvider;
            _collectionMechanicsViewFactory = collectionMechanicsViewFactory;

            // The facade is created once, for the city id of the session at construction time.
            _cityFacade = cityFacadeFactory(_bingoSession.City.Id);
        }

        protected override void OnInitialize()
        {
            _rackView = _collectionMechanicsViewFactory.CreateCardsRackView();
            CreateCollectionPassIndicationController();
        }

        protected override void OnDispose()
        {
            _rackView.Dispose();
        }

        /// <summary>
        /// Because this is async void, the show/hide decision and the button subscription run only
        /// after the table controller has been created, and the caller cannot await this or observe
        /// its exceptions.
        /// </summary>
        protected override async void OnStart()
        {
            _eventAggregator.Room.OnShowBallsRack.Subscribe(OnShowBallsRack);
            _rackView.LevelChanged += RackViewOnLevelChanged;
            _collectionsEventProducer.Added += OnCollectionItemAdded;
            _bingoRoomLayoutView.GetNode<ContainerNode>("history_rack").AddChild(_rackView);

            Collection collection = _cityFacade.Collection;
            // An empty collection gets no table and no button handler, and the view is put into
            // its disabled state.
            if (collection.HasItems())
            {
                await SetupCollectionsTableAsync(collection.Size);
                SetupCollectionProgress(_cityFacade.TiersInfo.GetCurrentTier());
                _rackView.CardsBtn.Clicked += OnCardsBtnClick;
            }
            else
            {
                _rackView.Disable();
            }

            // Whether the rack starts visible comes from the history rack info model, not from the
            // collection state.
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
            _eventAggregator.Room.OnShowBallsRack.Unsubscribe(OnShowBallsRack);
            _collectionsEventProducer.Added -= OnCollectionItemAdded;
            _rackView.LevelChanged -= RackViewOnLevelChanged;
            // Removing a handler that was never added, as in the empty-collection case, does
            // nothing.
            _rackView.CardsBtn.Clicked -= OnCardsBtnClick;
            _bingoRoomLayoutView.GetNode<ContainerNode>("history_rack").RemoveChild(_rackView);
        }

        /// <summary>
        /// The added item itself is ignored; progress is recomputed for the current tier.
        /// </summary>
        private void OnCollectionItemAdded(CollectionItem item)
        {
            SetupCollectionProgress(_cityFacade.TiersInfo.GetCurrentTier());
        }

        /// <summary>
        /// Shows progress for the tier picked in the view's slider, looked up by the enum's integer
        /// value, rather than for the current tier.
        /// </summary>
        private void RackViewOnLevelChanged(CityTier cityTier)
        {
            SetupCollectionProgress(_cityFacade.TiersInfo.GetTier((int) cityTier));
        }

        /// <summary>
        /// Asks the room to show the cards rack through the event aggregator, then shows this view.
        /// </summary>
        private void OnCardsBtnClick()
        {
            _eventAggregator.Room.OnShowCardsRack.Raise();
            
            _rackView.Show();
        }

        /// <summary>
        /// Converts the collection size into a row and column count for the Rack owner, then fits
        /// that grid into the placeholder's width and height.
        /// </summary>
        private static CollectionItemsTableParameters CalculateTableParameters(CollectionSize size, Size tableSize)
        {
            var owner = CollectionItemsTableOwner.Rack;
            (int rowCount, int columnCount) = CollectionItemsTableConverter.ToTable(owner, size);

            return CollectionItemsTableParameters.FromTableSize(rowCount, columnCount, tableSize.Width, tableSize.Height);
        }

        /// <summary>
        /// A failed or incomplete creation leaves no child controller and
        /// _collectionsTableController null.
        /// </summary>
        private async Task SetupCollectionsTableAsync(CollectionSize size)
        {
            OperationResult<CollectionsTableController> collectionsTableControllerResult = await CreateCollectionsTableControllerAsync(size);

            if (collectionsTableControllerResult.IsCompleted)
            {
                _collectionsTableController = collectionsTableControllerResult.Result;
                AddController(_collectionsTableController);
            }
        }

        private async Task<OperationResult<CollectionsTableController>> CreateCollectionsTableControllerAsync(
            CollectionSize collectionSize)
        {
            // The placeholder, and so the size the table must fit, depends on the collection size;
            // see the view's placeholder mapping.
            Size placeholderSize = _rackView.GetPlaceholderSize(collectionSize);
            CollectionItemsTableParameters collectionItemsTableParameters =
                    CalculateTableParameters(collectionSize, placeholderSize);

            var collectionSliderParameters = new CollectionItemsTableSliderParameters
            {
                IsArrowActive = true,
                AreButtonsEnabled = true,
            };

            var collectionsTableParameters = new CollectionsTableController.Parameters
            {
                CityId = _bingoSession.City.Id,
                GameSession = _bingoSession.Game,
                ParentView = _rackView,
                TableViewParameters = collectionItemsTableParameters,
                CollectionItemsViewOptions =
                    CollectionItemViewOptions.HighlightCitySynchronization
                    | CollectionItemViewOptions.SwitchOff,
                TableSliderParameters = collectionSliderParameters,
                CollectionItemsChannelJoined = CollectionItemsChannelJoined.CollectionPass,
                CityCategory = _bingoSession.City.Category
            };

            // StopToken is passed so that creation is cancelled if this controller stops first.
            OperationResult<CollectionsTableController> result = 
                await _createControllerCommand.CreateControllerAsync<CollectionsTableController, CollectionsTableController.Parameters>(
                    collectionsTableParameters, null, ViewContext, Canvas, null, StopToken);

            return result;
        }


        /// <summary>
        /// Sends the tier's total and collected counts to the view, which renders them as a bar and
        /// as "collected/total" text.
        /// </summary>
        private void SetupCollectionProgress(ITier tier)
        {
            CollectionProgress collectionProgress = tier.GetCollectionProgress();
            _rackView.SetCollectionProgress(collectionProgress.TotalCount, collectionProgress.CollectedCount);
        }

        /// <summary>
        /// Showing the balls rack hides this rack.
        /// </summary>
        private void OnShowBallsRack()
        {
            _rackView.Hide();
        }

        /// <summary>
        /// The rack view is passed to the indication controller, which can then switch the view's
        /// pass indication state.
        /// </summary>
        private void CreateCollectionPassIndicationController()
        {
            var passIndicationControllerParameters = new CollectionPassIndicationController.Parameters(_rackView);
            
            _createControllerCommand.CreateAndAddController<CollectionPassIndicationController, CollectionPassIndicationController.Parameters>(
                this, passIndicationControllerParameters);
        }
    }
}
