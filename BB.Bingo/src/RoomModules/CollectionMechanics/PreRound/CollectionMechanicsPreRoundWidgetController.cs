/*
 * Shows a collection counter widget in the bingo room before a round. OnStart awaits the
 * asynchronous creation of the view. ShowWidgetAsync then attaches a child indication controller
 * to the view, fills in the collected/total counter and adds the view to the layout's
 * "right_screen" container. Once the view exists and the controller is still alive, the controller
 * subscribes to clicks and to the collection-item and tier-completed events, and each of those
 * events refreshes the counter. OnStop undoes these subscriptions and detaches and disposes the
 * view, and a click opens the user inventory.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Utils;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views;
using BB.Bingo.Room.Common.Layout;
using BB.Controllers;
using BB.Features.CollectionPass.Indication;
using BB.Features.Models.Collections;
using BB.Features.Inventory;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.CitiesCompleted;
using BB.Features.City.Tiers;
using BB.Commands;
using Core;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CollectionMechanics.PreRound
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class CollectionMechanicsPreRoundWidgetController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly ICollectionMechanicsViewFactory _collectionMechanicsViewFactory;
        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly IBingoSession _bingoSession;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly ICitiesCompletedEventProducer _citiesCompletedEventProducer;
        private readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// Holds the view only between a successful ShowWidgetAsync and OnStop, and is null
        /// otherwise; IsWidgetActive is derived from it.
        /// </summary>
        private ICollectionMechanicsPreRoundWidgetView _preRoundWidgetView;

        public CollectionMechanicsPreRoundWidgetController(
            IBingoRoomLayoutView bingoRoomLayoutView,
            ICollectionMechanicsViewFactory collectionMechanicsViewFactory,
            IOpenUserInventoryCommand openUserInventoryCommand,
            IBingoSession bingoSession,
            ICollectionsEventProducer collectionsEventProducer,
            ICitiesCompletedEventProducer citiesCompletedEventProducer,
            ICreateControllerCommand createControllerCommand)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _collectionMechanicsViewFactory = collectionMechanicsViewFactory;
            _openUserInventoryCommand = openUserInventoryCommand;
            _bingoSession = bingoSession;
            _collectionsEventProducer = collectionsEventProducer;
            _citiesCompletedEventProducer = citiesCompletedEventProducer;
            _createControllerCommand = createControllerCommand;
        }

        private bool IsWidgetActive => _preRoundWidgetView != null;
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Because this awaits view creation, the controller may already have stopped by the time
        /// the await completes, so handlers are attached only when both the view exists and the
        /// controller is alive; OnStop detaches the same three handlers.
        /// </summary>
        protected override async void OnStart()
        {
            await ShowWidgetAsync();

            if (IsWidgetActive && IsControllerAlive)
            {
                _preRoundWidgetView.Clicked += OnWidgetClicked;
                _collectionsEventProducer.Added += OnCollectionItemAdded;
                _citiesCompletedEventProducer.OnTierCompleted += OnTierCompleted;
            }
        }

        protected override void OnStop()
        {
            // Handlers are attached only in OnStart and only when a view exists, so this guard
            // also skips the teardown when creation was cancelled.
            if (IsWidgetActive)
            {
                _preRoundWidgetView.Clicked -= OnWidgetClicked;
                _collectionsEventProducer.Added -= OnCollectionItemAdded;
                _citiesCompletedEventProducer.OnTierCompleted -= OnTierCompleted;

                // The view is detached from the layout before it is disposed, and the field is
                // cleared so that a later OnStop call does nothing.
                _preRoundWidgetView.RemoveFromParent();
                _preRoundWidgetView.Dispose();
                _preRoundWidgetView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        private async void OnWidgetClicked()
        {
            // Opens the inventory on the collection-items tab for the session's current city, with
            // this controller as the caller.
            await _openUserInventoryCommand.ExecuteAsync(this, InventoryTab.CollectionItems, _bingoSession.City.Id, ViewContext);
        }

        private async Task ShowWidgetAsync()
        {
            IOperationResult<ICollectionMechanicsPreRoundWidgetView> viewCreationResult =
                await _collectionMechanicsViewFactory.CreatePreRoundWidgetViewAsync(StopToken);
            // If creation was cancelled through StopToken or the controller died during the await,
            // the view is not kept, and a result that did complete is disposed so that it is not
            // left orphaned.
            if (viewCreationResult.IsCancelled || IsControllerDead)
            {
                viewCreationResult.DisposeIfCompleted();
                return;
            }

            _preRoundWidgetView = viewCreationResult.Result;

            // The child controller is built around the view, so it must run after the field is
            // assigned.
            CreateCollectionPassIndicationController();

            // The counter is filled before the view is added to the layout, so it never appears
            // without numbers.
            RefreshCounterOnWidget();

            _bingoRoomLayoutView
                .GetNode<ContainerNode>("right_screen")
                .AddChild(_preRoundWidgetView);
        }

        private void RefreshCounterOnWidget()
        {
            // The current tier is looked up again on every refresh, so the counts follow whatever
            // tier the session reports at that moment.
            CollectionProgress collectionProgress =
                _bingoSession.TiersInfo.GetCurrentTier().GetCollectionProgress();

            if (_preRoundWidgetView != null)
            {
                _preRoundWidgetView.SetCollectionItemsCount(collectionProgress.CollectedCount, collectionProgress.TotalCount);
            }
        }

        private void OnCollectionItemAdded(CollectionItem collectionItem)
        {
            RefreshCounterOnWidget();
        }

        private void OnTierCompleted(int cityId, ITier completedTier)
        {
            // Tier completions from other cities are ignored: with a session city of 3, an event
            // for city 5 leaves the counter unchanged.
            if (_bingoSession.City.Id == cityId)
            {
                RefreshCounterOnWidget();
            }
        }

        private void CreateCollectionPassIndicationController()
        {
            CollectionPassIndicationController.Parameters parameters =
                new CollectionPassIndicationController.Parameters(_preRoundWidgetView);

            _createControllerCommand.CreateAndAddController<CollectionPassIndicationController, CollectionPassIndicationController.Parameters>(this, parameters);
        }
    }
}
