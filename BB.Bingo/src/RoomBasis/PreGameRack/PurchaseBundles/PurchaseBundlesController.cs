/*
 * Runs the pre-game purchase rack as a multi-tab controller whose tabs are the select-bundle,
 * info, new-segment and tutorial screens, each built as its own child controller. Initialization
 * registers and creates the base view and the bundle rack view and activates the select-bundle
 * tab. Start attaches the views to the room layout, subscribes to room events and may switch to
 * the new-segment or tutorial tab. Tab switches come from those room events and from events that
 * child tabs bubble up through HandleEvent. Each switch records the active tab in the BFF module
 * info provider and raises a room event. Stop detaches the views and unsubscribes in the same
 * order that start attached and subscribed them.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Wait;
using BB.Controllers;
using BB.Controllers.MultiTab;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles
{
    internal class PurchaseBundlesController : MultiTabControllerWithResultBase<PreGameRackTabs>
    {
        /// <summary>
        /// Maps each tab key to the controller type that GetControllerBuilder instantiates; the
        /// Dictionary indexer throws KeyNotFoundException for any tab key not listed here.
        /// </summary>
        private static readonly Dictionary<PreGameRackTabs, Type> TabKeyToControllerTypeMapper =
        new Dictionary<PreGameRackTabs, Type>
        {
            { PreGameRackTabs.SelectBundlesModeRack, typeof(SelectBundlesModeRackController) },
            { PreGameRackTabs.InfoRack, typeof(InfoRackController) },
            { PreGameRackTabs.NewSegmentRack, typeof(NewSegmentRackController) },
            { PreGameRackTabs.TutorialRack, typeof(TutorialRackController) }
        };

        private const PreGameRackTabs InitialTab = PreGameRackTabs.SelectBundlesModeRack;

        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IControllerFactory _controllerFactory;
        private readonly IUiFactory _uiFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoSession _bingoSession;

        private readonly BingoEventAggregator _eventAggregator;
        private readonly IPurchaseBundlesRackViewsFactory _purchaseBundlesRackViewsFactory;

        private IPurchaseBundlesBaseView _baseView;
        private IPurchaseBundleRackView _purchaseBundleRackView;

        /// <summary>
        /// True from OnInitialize until the end of the first OnStart, so the new-segment check in
        /// OnStart runs only on that first start.
        /// </summary>
        private bool _isFirstStart;

        public PurchaseBundlesController(
            IBingoRoomLayoutView bingoRoomLayoutView,
            IControllerFactory controllerFactory,
            IUiFactory uiFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            IPurchaseBundlesRackViewsFactory purchaseBundlesRackViewsFactory
        ) : base(new PurchaseBundlesTabConfigurationsProvider())
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _controllerFactory = controllerFactory;
            _uiFactory = uiFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoSession = bingoSession;
            _eventAggregator = eventAggregator;
            _purchaseBundlesRackViewsFactory = purchaseBundlesRackViewsFactory;
        }

        protected override void OnInitialize()
        {
            // Registering the base view with the layout must come before OnStart calls SetView,
            // and before tab controllers such as TutorialRackController call
            // GetView<IPurchaseBundlesBaseView>.
            _bingoRoomLayoutView.RegisterView<IPurchaseBundlesBaseView, NullPurchaseBundlesBaseView>("purchse_bundles_base_view");

            _baseView = _uiFactory.Create<IPurchaseBundlesBaseView>();
            _purchaseBundleRackView = _purchaseBundlesRackViewsFactory.CreateBundleWindowView(_bffModuleInfoProvider.Model);

            // The select-bundle tab is activated during initialization, before any view is
            // attached to the layout in OnStart.
            ActivateInitialTab(InitialTab);

            _isFirstStart = true;
        }

        protected override async void OnStart()
        {
            _baseView.AddPurchaseBundlesView(_purchaseBundleRackView);
            _bingoRoomLayoutView.SetView(_baseView);

            _eventAggregator.Room.RoomReconnect.Subscribe(OnRoomReconnect);
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);

            // The new-segment flag is cleared before the tab is shown, so the screen appears once;
            // OnRoomReconnect follows the same rule. On the first start with IsNewSegment true,
            // NewSegmentRack opens with the next-window transition and the tutorial branch is
            // skipped, even if ShowTutorial is set.
            if (_isFirstStart && _bingoSession.Room.IsNewSegment)
            {
                _bingoSession.Room.IsNewSegment = false;
                ShowTab(PreGameRackTabs.NewSegmentRack, _baseView.NextWindowAsync);
            }
            else if (_bffModuleInfoProvider.Model.ShowTutorial)
            {
                // The controller can be stopped or disposed while this await is pending; returning
                // early then leaves _isFirstStart unchanged.
                await ActivateTabAsync(PreGameRackTabs.TutorialRack);

                if (!IsControllerAlive)
                {
                    return;
                }
            }
            _isFirstStart = false;
        }

        protected override void OnStop()
        {
            _baseView.RemovePurchaseBundlesView(_purchaseBundleRackView);
            _bingoRoomLayoutView.RemoveView(_baseView);

            _eventAggregator.Room.RoomReconnect.Unsubscribe(OnRoomReconnect);
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override IControllerBuilder GetControllerBuilder(PreGameRackTabs tabKey, bool isInitial)
        {
            // Every tab controller is built with this controller's view context and canvas, so its
            // views render into the same canvas.
            return _controllerFactory.CreateExByType<ControllerBase>(TabKeyToControllerTypeMapper[tabKey])
                .WithContext(ViewContext)
                .WithCanvas(Canvas);
        }

        protected override void OnDisposeInternal()
        {
            _purchaseBundleRackView.Dispose();
            _baseView.Dispose();
        }

        /// <summary>
        /// Handles events bubbled up from child tabs, for example FinishTutorialEvent dispatched by
        /// TutorialRackController. Returning true marks the event as handled; any other event is
        /// passed to the base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is ShowRoomInfoEvent)
            {
                ShowTab(PreGameRackTabs.InfoRack, _baseView.NextWindowAsync);
                return true;
            }

            if (e is ShowSelectCardEvent)
            {
                // Going to the info tab plays the next-window transition, and coming back plays
                // the previous-window one, so the animations run in opposite directions.
                ShowTab(PreGameRackTabs.SelectBundlesModeRack, _baseView.PrevWindowAsync);
                return true;
            }

            if (e is FinishTutorialEvent)
            {
                ShowTab(PreGameRackTabs.SelectBundlesModeRack);
                return true;
            }

            if (e is ShowSelectCardImmediatelyEvent)
            {
                // Unlike ShowSelectCardEvent, this activates the tab first and only then plays the
                // previous-window transition.
                ShowThenAnimateTab(PreGameRackTabs.SelectBundlesModeRack, _baseView.PrevWindowAsync);
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The provider's active tab and the room event are updated before the base handling runs,
        /// so listeners see the new tab key.
        /// </summary>
        protected override void OnTabActivated(PreGameRackTabs tabKey)
        {
            _bffModuleInfoProvider.PreGameActiveTab = tabKey;
            _eventAggregator.Room.PurchaseBundlesRackTabChanged.Raise(tabKey);

            base.OnTabActivated(tabKey);
        }

        /// <summary>
        /// Hides the whole rack when the user's round starts; OnRoundSummaryStarted shows it again.
        /// </summary>
        private void OnUserRoundStarting()
        {
            _baseView.Hide();
        }

        private void OnRoundSummaryStarted()
        {
            // The select-bundle tab is requested before the base view is shown, so a new round
            // starts from bundle selection whichever tab was open.
            ShowTab(PreGameRackTabs.SelectBundlesModeRack);
            _baseView.Show();
        }

        /// <summary>
        /// This is async void, so callers such as HandleEvent return before the tab switch
        /// finishes; a null transition activates the tab without an animation callback.
        /// </summary>
        private async void ShowTab(PreGameRackTabs tabKey, Func<System.Threading.Tasks.Task> transition = null)
        {
            await ActivateTabAsync(tabKey, transition);
        }

        private async void ShowThenAnimateTab(PreGameRackTabs tabKey, Func<System.Threading.Tasks.Task> transition)
        {
            await ActivateTabAsync(tabKey);
            // Skips the transition if the controller died during activation, or if no transition
            // was passed.
            if (IsControllerAlive && transition != null)
            {
                await transition();
            }
        }

        /// <summary>
        /// A reconnect can report a new segment at any time, not only on the first start, so the
        /// flag is checked again here and then cleared.
        /// </summary>
        private void OnRoomReconnect()
        {
            if (_bingoSession.Room.IsNewSegment)
            {
                _bingoSession.Room.IsNewSegment = false;
                ShowTab(PreGameRackTabs.NewSegmentRack, _baseView.NextWindowAsync);
            }
        }
    }
}
