/*
 * Runs the Blast room module. It loads its asset bundles and config, then shows a buy-card
 * indicator over the card selection rack and a start-mini-game badge in the pre-game rack event
 * widget. Between OnStart and OnStop it listens for card purchases, round-summary starts and
 * extra-pick balance changes. A purchase claims mini-game rewards and removes both widgets, while
 * a round summary on a non-expired event recreates them. The badge is created only while the Blast
 * item registered in OnInitialize is top priority for its rack slot, and OnDispose unregisters
 * that item.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.Blast.BuyCardIndicator;
using BB.Bingo.RoomModules.Blast.Common;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Bingo.RoomModules.Blast.Events;
using BB.Bingo.RoomModules.Blast.StartMiniGameBadge;
using BB.Commands;
using BB.Controllers;
using Core;
using BB.Features.Blast.Common;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Features.SaveUpGame.Common.Hud;

namespace BB.Bingo.RoomModules.Blast
{
	internal class BlastModuleController : ModuleControllerBase
	{
		// === SERVICES ===
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IBingoRoomLayoutView _roomLayoutView;
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IBlastInfoProvider _blastInfoProvider;
		private readonly IBlastPathResolver _blastPathResolver;
		private readonly IBlastDataContext _blastDataContext;
		private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
		private readonly ILoader _moduleAssetsLoader;
		private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

		// === STATE ===
		private BlastBuyCardIndicatorController _buyCardIndicatorController;
		private BlastStartMiniGameBadgeController _startBadgeController;
		private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _startMiniGameBadgePriorityItem;

		// === CONSTRUCTORS ===

		public BlastModuleController(
			ICreateControllerCommand createControllerCommand,
			IBingoRoomLayoutView roomLayoutView,
			BingoEventAggregator eventAggregator,
			IBingoRoomPriorityService bingoRoomPriorityService,
			IResourceConfigLoader resourceConfigLoader,
			IBlastInfoProvider blastInfoProvider,
			IBlastPathResolver blastPathResolver,
			IBlastDataContext blastDataContext,
			IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
			IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
			IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
		{
			this._createControllerCommand = createControllerCommand;
			_roomLayoutView = roomLayoutView;
			_eventAggregator = eventAggregator;
			_bingoRoomPriorityService = bingoRoomPriorityService;
			_resourceConfigLoader = resourceConfigLoader;
			_blastInfoProvider = blastInfoProvider;
			_blastPathResolver = blastPathResolver;
			_blastDataContext = blastDataContext;
			_roundSummaryRewardsFacade = roundSummaryRewardsFacade;
			_preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;

			// The loader is tied to this module's id and to the bundle container the path resolver
			// supplies; OnLoadAsync awaits it before reading the config.
			_moduleAssetsLoader = moduleAssetsLoaderBuilder
				.ForModule(blastInfoProvider.Id)
				.WithBundlesContainer(blastPathResolver)
				.Build();
		}

		public override bool HasFastInitialization => true;

		// === LIFECYCLE OVERRIDES ===

		protected override void OnInitialize()
		{
			// Registers Blast as a candidate for the rack's top-right badge slot.
			// AddStartMiniGameController checks this item's priority before showing the badge, and
			// OnDispose unregisters it.
			_startMiniGameBadgePriorityItem = _bingoRoomPriorityService
				.RegisterItemFor<SelectBundlesRackRightTopBadgePriority>(
					"PurchaseBundlesRackRightTop",
					SelectBundlesRackRightTopBadgePriority.Blast,
					true);
		}

		/// <summary>
		/// Loads in a fixed order: base, then module assets, then config. It returns early after
		/// each awaited step if the token was cancelled.
		/// </summary>
		protected override async Task OnLoadAsync(CancellationToken token)
		{
			await base.OnLoadAsync(token);

			if (token.IsCancellationRequested)
			{
				return;
			}

			await _moduleAssetsLoader.LoadAsync(token);
			if (token.IsCancellationRequested)
			{
				return;
			}

			// Defaults are set first so the info provider holds a usable config even if the load
			// below fails or is cancelled. Only a completed result replaces them.
			_blastInfoProvider.SetConfigs(BlastConfigModel.Default);
			OperationResult<BlastConfigModel> configResult =
				await _resourceConfigLoader.GetConfigAsync<BlastConfigModel>(_blastPathResolver.ResolveConfigPath(), token);

			if (configResult.IsCompleted)
			{
				_blastInfoProvider.SetConfigs(configResult.Result);
			}
		}

		protected override void OnStart()
		{
			// Every subscription made here is undone in OnStop, so a stop followed by a start
			// doesn't leave duplicate handlers.
			_eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
			_eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
			_blastDataContext.CurrencyBalanceChanged += OnExtraPickBalanceChanged;
			_blastInfoProvider.MarkModuleAsActivated();
		}

		protected override void OnStop()
		{
			_eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
			_eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);
			_blastDataContext.CurrencyBalanceChanged -= OnExtraPickBalanceChanged;
			DeactivateStartMiniGameController();
			DeactivateIndicatorBadge();
		}

		protected override void OnDispose()
		{
			_bingoRoomPriorityService.UnregisterItem(_startMiniGameBadgePriorityItem);
		}

		// === EVENT HANDLING ===

		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				// Room basis activation shows both widgets without the expiry check that
				// OnRoundCompleted applies.
				case RoomBasisWasActivated roomBasisWasActivated:
					ActivateIndicatorBadge();
					AddStartMiniGameController();
					return true;
				default:
					return base.HandleEvent(e);
			}
		}

		// === EVENT CALLBACKS ===

		private void OnRoundCompleted()
		{
			// After a round, the widgets come back only while the Blast event hasn't expired.
			// Otherwise they stay removed, as left by the last purchase or stop.
			if (!_blastInfoProvider.InfoModel.IsExpired)
			{
				ActivateIndicatorBadge();
				AddStartMiniGameController();
			}
		}

		/// <summary>
		/// The bought-card count is ignored. Any purchase claims the MiniGameSaveUp rewards and
		/// clears both widgets.
		/// </summary>
		private void OnCardsBought(int _)
		{
			_roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.MiniGameSaveUp);
			DeactivateStartMiniGameController();
			DeactivateIndicatorBadge();
		}

		private void OnExtraPickBalanceChanged(int balance)
		{
			// The balance is stored before the event is dispatched because the badge reads
			// NewExtraPickBalance while handling it. With no badge present, the stored value is
			// read when the next badge starts.
			_blastInfoProvider.RoundModel.NewExtraPickBalance = balance;
			_startBadgeController?.DispatchDivingEvent(ExtraPickCounterEvent.Default);
		}

		// === HELPER METHODS ===

		private void ActivateIndicatorBadge()
		{
			// Each call removes any earlier indicator before creating a new one, so only one is
			// attached.
			DeactivateIndicatorBadge();
			_buyCardIndicatorController = _createControllerCommand
				.CreateAndAddController<BlastBuyCardIndicatorController>(this, viewContext: ViewContext, parent: _roomLayoutView
					.GetPurchaseBundlesView()
					.GetOverCardSelectionRackPlaceholder());
		}

		/// <summary>
		/// This is async void and is called unawaited from event handlers, so state is checked
		/// again after the await.
		/// </summary>
		private async void AddStartMiniGameController()
		{
			bool isPriority = _bingoRoomPriorityService
				.IsTopPriority<SelectBundlesRackRightTopBadgePriority>(_startMiniGameBadgePriorityItem);
			if (isPriority)
			{
				await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
				// The controller may have been stopped while the presenter initialized. Nothing is
				// created if it has died or if the presenter failed to initialize.
				if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
				{
					return;
				}
				// Removing the previous badge keeps only one attached when the widgets are added
				// again, for example after room activation followed by a round summary.
				RemoveIfNotNull(_startBadgeController);
				_startBadgeController = _createControllerCommand.
					CreateAndAddController<BlastStartMiniGameBadgeController>(this, viewContext: ViewContext,
						parent: _preGameRackEventWidgetWrapPresenter.Placeholder);
			}
		}

		private void DeactivateIndicatorBadge()
		{
			RemoveIfNotNull(_buyCardIndicatorController);
			_buyCardIndicatorController = null;
		}

		private void DeactivateStartMiniGameController()
		{
			RemoveIfNotNull(_startBadgeController);
			_startBadgeController = null;
			// The presenter is disposed along with the badge. AddStartMiniGameController
			// initializes it again before the next badge is created.
			_preGameRackEventWidgetWrapPresenter.Dispose();
		}

		/// <summary>
		/// Lets both deactivation helpers run safely when a widget was never created.
		/// </summary>
		private void RemoveIfNotNull(ControllerBase controller)
		{
			if (controller == null)
			{
				return;
			}

			RemoveController(controller);
		}
	}
}
