/*
 * Builds the regular bingo room header. On initialize the header controller puts a city title view
 * into the header. On start it creates a child controller for a stars widget, but only when the
 * header info model enables the widget and collection items progression is off. It removes that
 * child on stop. The child subscribes to stars-added events and sends both its view load and each
 * milestone animation through one actions queue, so an animation has a view to act on. That view
 * is placed in the over-card-selection rack placeholder of the purchase bundles view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Features.CityTitle;
using BB.Bingo.RoomBasis.Header.Common;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.CollectionItemsProgression;
using BB.Features.Inventory.CityTitle.Views;
using BB.Features.Stars;
using BB.Utils;
using Ioc;
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.Regular
{
    /// <summary>
    /// Header controller for the regular room. It owns the title view placement and the lifetime of
    /// the optional stars widget controller.
    /// </summary>
    internal class RegularHeaderTableController : HeaderTableControllerBase<IHeaderView>
    {
        private readonly ICityTitleViewFactory _cityTitleViewFactory;
        private readonly IHeaderInfoProvider _headerInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICollectionItemsProgressionSettings _collectionItemsProgressionSettings;
        
        /// <summary>
        /// Holds the widget controller only after a completed creation. It is null before start,
        /// after stop, or when creation did not complete.
        /// </summary>
        private StarsBffWidgetController _starsBffWidgetController;

        public RegularHeaderTableController(IHeaderViewsFactory headerViewsFactory,
                                      IBingoRoomLayoutView bingoRoomLayoutView,
                                      ICityTitleViewFactory cityTitleViewFactory,
                                      BingoEventAggregator eventAggregator,
                                      IBingoSession bingoSession,
                                      IHeaderInfoProvider headerInfoProvider,
                                      ICreateControllerCommand createControllerCommand,
                                      ICollectionItemsProgressionSettings collectionItemsProgressionSettings) : base(headerViewsFactory, bingoRoomLayoutView, eventAggregator, bingoSession)
        {
            _cityTitleViewFactory = cityTitleViewFactory;
            _headerInfoProvider = headerInfoProvider;
            _createControllerCommand = createControllerCommand;
            _collectionItemsProgressionSettings = collectionItemsProgressionSettings;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var titleView = _cityTitleViewFactory.Create();
            HeaderView.SetTitleView(titleView);
        }

        protected override async void OnStart()
        {
            base.OnStart();
            // Both conditions must hold. For example, IsStarsWidgetEnable true with collection
            // items progression Enabled true gives no widget.
            if (_headerInfoProvider.InfoModel.IsStarsWidgetEnable && !_collectionItemsProgressionSettings.Enabled)
            {
                await ActivatePreRoundBffWidgetAsync();
            }
        }

        protected override void OnStop()
        {
            // The widget is removed before base.OnStop runs, and the field is cleared so a later
            // start creates a fresh one.
            DeactivatePreRoundWidgets();
            base.OnStop();
        }

        private async Task ActivatePreRoundBffWidgetAsync()
        {
            // Creation is tied to StopToken. Only a completed operation yields a controller, and
            // any other outcome adds nothing and leaves the field null.
            var starsBffWidgetControllerOperation = await
                _createControllerCommand.CreateControllerAsync<StarsBffWidgetController>(null, ViewContext, Canvas, null, StopToken);

            if (starsBffWidgetControllerOperation.IsCompleted)
            {
                _starsBffWidgetController = starsBffWidgetControllerOperation.Result;
                // The stored reference is what DeactivatePreRoundWidgets later uses to remove this
                // child.
                AddController(_starsBffWidgetController);
            }
        }

        private void DeactivatePreRoundWidgets()
        {
            this.RemoveIfNotNull(_starsBffWidgetController, true);
            _starsBffWidgetController = null;
        }
    }
    
    /// <summary>
    /// Child controller that owns the stars widget view. It creates the view on start rather than
    /// on initialize, and it plays a milestone animation whenever stars are added for the session's
    /// city.
    /// </summary>
    internal class StarsBffWidgetController : ControllerBase
    {
        private readonly IStarsProgressEventProducer _eventProducer;
        private readonly IBingoSession _bingoSession;
        private readonly Features.Inventory.IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly IHeaderViewsFactory _headerViewsFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        
        /// <summary>
        /// Null until the queued load finishes, and null again after HideStarsBffWidgetView.
        /// </summary>
        private Views.IStarsBffWidgetView _starsBffWidgetView;
        /// <summary>
        /// The queue and its token source are recreated on every start.
        /// </summary>
        private ActionsExecutionQueue _animationQueue;
        private System.Threading.CancellationTokenSource _animationQueueCancellationTokenSource;

        public override bool HasFastInitialization => true;

        public StarsBffWidgetController(IStarsProgressEventProducer eventProducer, IBingoSession bingoSession, 
            Features.Inventory.IOpenUserInventoryCommand openUserInventoryCommand, IHeaderViewsFactory headerViewsFactory, IBingoRoomLayoutView bingoRoomLayoutView )
        {
            _eventProducer = eventProducer;
            _bingoSession = bingoSession;
            _openUserInventoryCommand = openUserInventoryCommand;
            _headerViewsFactory = headerViewsFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        protected override void OnInitialize()
        {
            //do nothing
        }

        protected override async void OnStart()
        {
            // The linked source gives animations their own token, which is also cancelled whenever
            // StopToken is cancelled.
            _animationQueueCancellationTokenSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _animationQueue = new ActionsExecutionQueue(_animationQueueCancellationTokenSource.Token);
            _eventProducer.StarsAdded += OnStarsAdded;
            // The view loads through the queue, so a stars event while it loads animates it once
            // it is there.
            await _animationQueue.EnqueueAndExecuteAsync(ShowStarsBffWidgetViewAsync);
        }

        protected override void OnStop()
        {
            // Unsubscribing first means no stars event can enqueue work after the token source
            // below is disposed and set to null.
            _eventProducer.StarsAdded -= OnStarsAdded;
            _animationQueueCancellationTokenSource.Dispose();
            _animationQueueCancellationTokenSource = null;
            HideStarsBffWidgetView();
        }

        protected override void OnDispose()
        {
            //do nothing
        }

        private async Task ShowStarsBffWidgetViewAsync()
        {
            // The view is created for the milestone the session holds right now. The load uses
            // StopToken rather than the queue's token.
            var starsBffWidgetViewOperation = await _headerViewsFactory.CreateStarsBffWidgetViewAsync(_bingoSession.StarsProgress.Milestone, StopToken);
            // If the load was cancelled or the controller died while awaiting, any completed view
            // is disposed instead of shown, and the field stays null.
            if (starsBffWidgetViewOperation.IsCancelled || IsControllerDead)
            {
                starsBffWidgetViewOperation.DisposeIfCompleted();
                return;
            }

            _starsBffWidgetView = starsBffWidgetViewOperation.Result;
            // This handler is detached again in HideStarsBffWidgetView.
            _starsBffWidgetView.Clicked += OnWidgetClicked;
            var roomView = _bingoRoomLayoutView.GetPurchaseBundlesView();
            roomView.GetOverCardSelectionRackPlaceholder().AddChild(_starsBffWidgetView);
        }

        private void HideStarsBffWidgetView()
        {
            // Returns early when no view was loaded, for example when the controller stops during
            // loading or the load was cancelled.
            if (_starsBffWidgetView == null)
            {
                return;
            }

            _starsBffWidgetView.Clicked -= OnWidgetClicked;
            _starsBffWidgetView.RemoveFromParent();
            _starsBffWidgetView = null;
        }

        private async void OnWidgetClicked()
        {
            // Opens the user inventory on the Stars tab for the session's current city.
            await _openUserInventoryCommand.ExecuteAsync(this, Features.Inventory.InventoryTab.Stars, _bingoSession.City.Id);
        }

        private void OnStarsAdded(int cityId, long amount)
        {
            // Events for other cities are ignored. For example, stars added to city 7 while the
            // session city is 3 do nothing.
            if (_bingoSession.City.Id == cityId)
            {
                // The milestone is read when the queued action runs, not when the event arrives.
                // The animation uses the queue's linked token.
                _animationQueue.EnqueueAndExecuteAsync(() => _starsBffWidgetView.ChangeStateAsync(_bingoSession.StarsProgress.Milestone, _animationQueueCancellationTokenSource.Token));
            }
        }
    }
}
