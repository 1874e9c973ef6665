/*
 * Connects a dice feature to a bingo room and shows its badges around each round. The constructor
 * builds an asset loader for this module. OnInitialize registers a priority item for the purchase
 * rack's right-top badge slot, which OnDispose unregisters. OnLoadAsync loads the assets and then
 * the config. OnStart subscribes to round events. Room-basis activation and the start of the round
 * summary create a buy-card indicator controller and, when allowed, a pre-round widget controller.
 * The start of a user round and OnStop remove both controllers again.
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
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.Dice.BuyCardIndicator;
using BB.Bingo.RoomModules.Dice.Common;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Bingo.RoomModules.Dice.PreRoundTopWidget;
using BB.Bingo.RoomModules.Dice.PreRoundWidget;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Utils;

namespace BB.Bingo.RoomModules.Dice
{
	internal class DiceModuleController : ModuleControllerBase
	{
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IDicePathResolver _dicePathResolver;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IBingoRoomLayoutView _roomLayoutView;
		private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IDiceInfoProvider _diceModuleInfoProvider;
		private readonly ILoader _moduleAssetsLoader;
		private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

		private DiceBuyCardIndicatorController _indicatorController;
		private ControllerBase _widgetController;

		/// <summary>
		/// Registered in OnInitialize and unregistered in OnDispose. ActivateBffBadge shows a
		/// widget only while this item holds top priority in its slot.
		/// </summary>
		private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _startMiniGameBadgePriorityItem;

		public DiceModuleController(
			BingoEventAggregator eventAggregator,
			IDicePathResolver dicePathResolver,
			IResourceConfigLoader resourceConfigLoader,
			IBingoRoomLayoutView roomLayoutView,
			IBingoRoomPriorityService bingoRoomPriorityService,
			ICreateControllerCommand createControllerCommand,
			IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
			IDiceInfoProvider diceInfoProvider,
			IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
		{
			_eventAggregator = eventAggregator;
			_dicePathResolver = dicePathResolver;
			_resourceConfigLoader = resourceConfigLoader;
			_roomLayoutView = roomLayoutView;
			_bingoRoomPriorityService = bingoRoomPriorityService;
			_createControllerCommand = createControllerCommand;
			_diceModuleInfoProvider = diceInfoProvider;
			_preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;
			// Scoped to the module's id and built once here, then used by OnLoadAsync.
			_moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(diceInfoProvider.Id)
				.WithBundlesContainer(dicePathResolver).Build();
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
			_startMiniGameBadgePriorityItem = _bingoRoomPriorityService
				.RegisterItemFor<SelectBundlesRackRightTopBadgePriority>(
					"PurchaseBundlesRackRightTop",
					SelectBundlesRackRightTopBadgePriority.Dice, true);
		}

		protected override async Task OnLoadAsync(CancellationToken token)
		{
			await base.OnLoadAsync(token);

			// Each await is followed by a cancellation check, so a cancelled load skips asset
			// loading and config fetching.
			if (token.IsCancellationRequested)
			{
				return;
			}

			await _moduleAssetsLoader.LoadAsync(token);

			if (token.IsCancellationRequested)
			{
				return;
			}

			// Defaults are set before the fetch, so the provider has configs even if the fetch
			// never completes.
			_diceModuleInfoProvider.SetConfigs(DiceConfigModel.Default);

			var diceConfigOperation =
				await _resourceConfigLoader.GetConfigAsync<DiceConfigModel>(_dicePathResolver
					.ResolveConfigPath(), token);

			// Only a completed operation replaces the defaults. Otherwise DiceConfigModel.Default
			// stays in place.
			if (diceConfigOperation.IsCompleted)
			{
				_diceModuleInfoProvider.SetConfigs(diceConfigOperation.Result);
			}
		}

		protected override void OnStart()
		{
			// These subscriptions are paired with the Unsubscribe calls in OnStop. Method groups
			// are used so that the delegates compare equal when removed.
			_eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
			_eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
			_diceModuleInfoProvider.MarkModuleAsActivated();
		}

		protected override void OnStop()
		{
			_eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
			_eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
			// Stopping removes both controllers, so no badge outlives the module's active period.
			DeactivateBuyCardIndicatorBadge();
			DeactivateBffBadge();
		}

		protected override void OnDispose()
		{
			_bingoRoomPriorityService.UnregisterItem<SelectBundlesRackRightTopBadgePriority>(
				_startMiniGameBadgePriorityItem);
		}

		protected override bool HandleEvent(IEvent e)
		{
			// The event is consumed here and not passed to the base handler.
			if (e is RoomBasisWasActivated)
			{
				ActivateBuyCardIndicatorBadge();

				ActivateBffBadge();

				return true;
			}

			return base.HandleEvent(e);
		}

		/// <summary>
		/// Badges are hidden while the user plays a round and come back in OnRoundSummaryStarted.
		/// </summary>
		private void OnUserRoundStarting()
		{
			DeactivateBuyCardIndicatorBadge();

			DeactivateBffBadge();
		}

		private void OnRoundSummaryStarted()
		{
			ActivateBuyCardIndicatorBadge();

			ActivateBffBadge();
		}

		/// <summary>
		/// This method is async void, so callers don't wait for it and the widget may appear after
		/// the call returns. It shows nothing unless the config's ShowBffBadge is set and the badge
		/// item is top priority.
		/// </summary>
		private async void ActivateBffBadge()
		{
			if (_diceModuleInfoProvider.InfoModel.ShowBffBadge
				&& _bingoRoomPriorityService.IsTopPriority(_startMiniGameBadgePriorityItem))
			{
				if (_diceModuleInfoProvider.InfoModel.WidgetType ==
					BB.Features.Communication.Authentication.Dto.PreRoundWidgetType.SpecialEvents)
				{
					// The SpecialEvents widget needs the presenter's placeholder, so the presenter
					// is initialized first. It is disposed again in DeactivateBffBadge.
					await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);

					// The controller may have been stopped or disposed during the await, so the
					// state is checked again before creating anything.
					if (!_preGameRackEventWidgetWrapPresenter.IsInitialized
						|| IsControllerDead)
					{
						return;
					}

					_widgetController =
						_createControllerCommand
							.CreateAndAddController<DicePreRoundWidgetController>(this,
								null, ViewContext,
								_preGameRackEventWidgetWrapPresenter.Placeholder);
				}
				else
				{
					// Any other widget type goes into the room's over-mid placeholder, and no
					// initialization is needed.
					_widgetController =
						_createControllerCommand
							.CreateAndAddController<DicePreRoundTopWidgetController>(this,
								null, ViewContext,
								_roomLayoutView.OverRoomMidPlaceholder);
				}
			}
		}

		/// <summary>
		/// Places the indicator in the over-card-selection rack placeholder, using index 0.
		/// </summary>
		private void ActivateBuyCardIndicatorBadge()
		{
			_indicatorController =
				_createControllerCommand
					.CreateAndAddController<DiceBuyCardIndicatorController>(this,
						null, ViewContext,
						_roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(
							0));
		}

		private void DeactivateBffBadge()
		{
			this.RemoveIfNotNull(_widgetController, true);
			// The field is cleared so that a later ActivateBffBadge starts from no widget.
			_widgetController = null;
			_preGameRackEventWidgetWrapPresenter.Dispose();
		}

		private void DeactivateBuyCardIndicatorBadge()
		{
			this.RemoveIfNotNull(_indicatorController, true);
			_indicatorController = null;
		}
	}
}
