/*
 * Runs the pre-game purchase-cards rack as a multi-tab controller. It registers and creates the
 * shared purchase view, attaches it to the room layout and switches child tab controllers in
 * response to room events, the info button and events bubbled up from the tabs. Tab controllers
 * are built on demand by a dictionary of factories. Each factory passes the purchase view and
 * mounts the tab on this controller's canvas, except the wait tab, which goes on the view's
 * mini-game placeholder. OnInitialize must create the view before the first tab is activated.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info;
using BB.Controllers;
using BB.Controllers.MultiTab;
using Ioc;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards
{
	internal class PurchaseCardsController : MultiTabControllerWithResultBase<PreGameRackTabs>
	{
		/// <summary>
		/// Tab activated during initialization; the rack also returns to it when a round starts or
		/// the event info is hidden.
		/// </summary>
		private const PreGameRackTabs InitialTab = PreGameRackTabs.SelectBundlesModeRack;

		private readonly IUiFactory _uiFactory;
		private readonly IBingoRoomLayoutView _layout;
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IControllerFactory _controllerFactory;
		private readonly IBingoSession _bingoSession;

		/// <summary>
		/// GetControllerBuilder indexes this map directly, so a tab key without an entry throws
		/// KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<PreGameRackTabs, Func<IPurchaseCardsView, IControllerBuilder>> _tabKeyToControllerCreatorMapper;

		private IPurchaseCardsView _purchaseView;

		public PurchaseCardsController(IUiFactory uiFactory, IBingoRoomLayoutView layout, BingoEventAggregator eventAggregator, IControllerFactory controllerFactory, IBingoSession bingoSession) :
			base(new Tabs.PreGameRackTabConfigurationsProvider())
		{
			_uiFactory = uiFactory;
			_layout = layout;
			_eventAggregator = eventAggregator;
			_controllerFactory = controllerFactory;
			_bingoSession = bingoSession;

			// The wait-tab lambda reads _purchaseView when it is invoked, not when the map is
			// built, so it depends on OnInitialize having already created the view.
			_tabKeyToControllerCreatorMapper = new Dictionary<PreGameRackTabs, Func<IPurchaseCardsView, IControllerBuilder>>
			{
				{
					PreGameRackTabs.SelectBundlesModeRack, view => CreateTabController<SelectCardRackController, IPurchaseCardsView>(view, Canvas)
				},
				{
					PreGameRackTabs.InfoRack, view => CreateTabController<InfoRackController, IPurchaseCardsView>(view, Canvas)
				},
				{
					PreGameRackTabs.WaitRack, view => CreateTabController<WaitRackController, IPurchaseCardsView>(view, _purchaseView.MiniGamePlaceholder)
				},
				{
					PreGameRackTabs.EventsDetailsRack, view => CreateTabController<EventsInfoRackController, IPurchaseCardsView>(view, Canvas)
				},
				{
					PreGameRackTabs.NewSegmentRack, view => CreateTabController<NewSegmentRackController, IPurchaseCardsView>(view, Canvas)
				}
			};
		}

		protected override void OnInitialize()
		{
			// The view type is registered with the layout before the UI factory is asked to create
			// it.
			_layout.RegisterView<IPurchaseCardsView, NullPurchaseCardsView>("purchase_cards_pregame_rack");
			_purchaseView = _uiFactory.Create<IPurchaseCardsView>(true);
			// Activating a tab builds its controller from _purchaseView, so this call has to
			// follow the view creation above.
			ActivateInitialTab(InitialTab);
		}

		protected override void OnStart()
		{
			_layout.SetView(_purchaseView);
			_purchaseView.InfoButton.Clicked += OnInfoButtonClicked;

			_eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
			_eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
			_eventAggregator.Room.CardsBought.Subscribe(OnCardsBought);

			// The new-segment flag is cleared as it is read, so the new-segment tab opens once for
			// that segment rather than on every start.
			if (_bingoSession.Room.IsNewSegment)
			{
				_bingoSession.Room.IsNewSegment = false;
				SwitchRackTab(PreGameRackTabs.NewSegmentRack);
			}
		}

		protected override void OnStop()
		{
			_purchaseView.InfoButton.Clicked -= OnInfoButtonClicked;

			_eventAggregator.Room.CardsBought.Unsubscribe(OnCardsBought);
			_eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
			_eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);

			// Undoes SetView from OnStart; the view is disposed only in OnDisposeInternal, so a
			// later start can attach it again.
			_layout.RemoveView(_purchaseView);
		}

		protected override IControllerBuilder GetControllerBuilder(PreGameRackTabs tabKey, bool isInitial)
		{
			// The isInitial flag is ignored, so every tab is built the same way whether or not it
			// is the first.
			return _tabKeyToControllerCreatorMapper[tabKey](_purchaseView);
		}

		protected override void OnDisposeInternal()
		{
			_eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnUserRoundStarting);

			_purchaseView.Dispose();
		}

		protected override bool HandleEvent(IEvent e)
		{
			// Tabs bubble these events up: ShowEventInfoEvent opens event details and
			// HideEventInfoEvent returns to bundle selection. Both return true as handled, and any
			// other event goes to the base class.
			if (e is ShowEventInfoEvent)
			{
				SwitchRackTab(PreGameRackTabs.EventsDetailsRack);
				return true;
			}
			if (e is HideEventInfoEvent)
			{
				SwitchRackTab(PreGameRackTabs.SelectBundlesModeRack);
				return true;
			}
			return base.HandleEvent(e);
		}

		private void OnInfoButtonClicked()
		{
			// Acts as a toggle: from info, event details or new segment it goes back to bundle
			// selection, otherwise it opens info. For example, from WaitRack a click opens
			// InfoRack.
			var tab = ActiveTab == PreGameRackTabs.InfoRack ||
					  ActiveTab == PreGameRackTabs.EventsDetailsRack ||
					  ActiveTab == PreGameRackTabs.NewSegmentRack
				? PreGameRackTabs.SelectBundlesModeRack
				: PreGameRackTabs.InfoRack;
			SwitchRackTab(tab);
		}

		private IControllerBuilder CreateTabController<TController, TParams>(TParams parameters, global::Monosyne.Scene.V3.ContainerNode holder) where TController : ControllerBase
		{
			// Every tab controller gets this controller's view context; only its canvas holder
			// differs.
			return _controllerFactory.CreateEx<TController, TParams>(parameters).WithContext(ViewContext).WithCanvas(holder);
		}

		private void OnUserRoundStarting()
		{
			// When a round starts, the rack is reset to bundle selection and hidden. It is shown
			// again when the round summary starts.
			_purchaseView.Reset();
			SwitchRackTab(PreGameRackTabs.SelectBundlesModeRack);
			_purchaseView.Hide();
		}

		private void OnRoundSummaryStarted()
		{
			_purchaseView.Show();
		}

		private void OnCardsBought()
		{
			// The wait animation is not awaited, so the tab switch starts straight away.
			_purchaseView.ShowWaitGameTabAsync();
			SwitchRackTab(PreGameRackTabs.WaitRack);
		}

		/// <summary>
		/// Runs fire-and-forget, so callers continue before the tab activation finishes.
		/// </summary>
		private async void SwitchRackTab(PreGameRackTabs gameRackTab)
		{
			await ActivateTabAsync(gameRackTab);
		}
	}
}
