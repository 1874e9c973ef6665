/*
 * Attaches Daub and Fill progress bars to the room's bingo cards for a round. The card configs
 * come from the communication service, and the cards come from the room's cards-loaded event. The
 * configs must arrive first, because they list which cells on which cards become collectors. When
 * the cards load, it may create a side bar controller, then builds bar views over each card's
 * collector cells, then creates one card bar controller per configured card. All card bar
 * controllers share the same list of bar models. Card activation force-presses the collector
 * cells, and a bar completion is forwarded as a diving event for the side bar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.DaubAndFill.Common;
using BB.Bingo.RoomModules.DaubAndFill.Common.Communication.Services;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.UnitOfWork;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
// ReSharper disable PossibleNullReferenceException

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar
{
	internal class DaubAndFillRoundBarsController : ControllerBase
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly IErrorHandler _errorHandler;
		private readonly IDaubAndFillCommunicationService _communicationService;
		private readonly Room.Common.PriorityService.IBingoRoomPriorityService _bingoRoomPriorityService;
		private readonly IDaubAndFillInfoProvider _daubAndFillInfoProvider;
		private readonly IDaubAndFillViewsFactory _daubAndFillViewsFactory;

		/// <summary>
		/// Stays null until configs arrive. CardConfigsReceived tests it, and both card activation
		/// and bar building read per-card configs from it.
		/// </summary>
		private DaubAndFillCardConfigsModel _configsModel;

		private DaubAndFillCardBarController[] _cardBarControllers;
		private DaubAndFillRoundSideBarController _sideBarController;
		private ObservablePriorityItem<Room.Common.PriorityService.PrioritySets.WinDeclarePriority> _winDeclarePriorityItem;
		/// <summary>
		/// Created empty when configs arrive, then filled by SetupBarViewAsync with one entry per
		/// finished card. This same instance is handed to every card bar controller.
		/// </summary>
		private List<DaubAndFillCardBarModel> _cardBarModels;
		private IReadOnlyList<IBingoCard> _bingoCards;

		public DaubAndFillRoundBarsController(
			ICreateControllerCommand createControllerCommand,
			BingoEventAggregator bingoEventAggregator,
			IErrorHandler errorHandler,
			IDaubAndFillCommunicationService communicationService,
			Room.Common.PriorityService.IBingoRoomPriorityService bingoRoomPriorityService,
			IDaubAndFillInfoProvider daubAndFillInfoProvider,
			IDaubAndFillViewsFactory daubAndFillViewsFactory)
		{
			_createControllerCommand = createControllerCommand;
			_bingoEventAggregator = bingoEventAggregator;
			_errorHandler = errorHandler;
			_communicationService = communicationService;
			_bingoRoomPriorityService = bingoRoomPriorityService;
			_daubAndFillInfoProvider = daubAndFillInfoProvider;
			_daubAndFillViewsFactory = daubAndFillViewsFactory;
		}

		public override bool HasFastInitialization => true;

		private bool CardConfigsReceived => _configsModel != null;

		protected override void OnInitialize()
		{
			// Registered once here and unregistered only in OnDispose, not in OnStop, so it
			// outlives a stop of the controller.
			_winDeclarePriorityItem = _bingoRoomPriorityService.RegisterItemFor<Room.Common.PriorityService.PrioritySets.WinDeclarePriority>(
				"WinDeclare",
				Room.Common.PriorityService.PrioritySets.WinDeclarePriority.DaubAndFill,
				true);
		}


		protected override void OnStart()
		{
			// The subscription replays earlier values, so configs delivered before start still
			// reach the handler ahead of the cards.
			_communicationService.DaubAndFillConfigsReceived.SubscribeWithReplay(OnDaubAndFillCardConfigsReceived);
			_bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
		}

		protected override void OnStop()
		{
			_bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
			_communicationService.DaubAndFillConfigsReceived.Unsubscribe(OnDaubAndFillCardConfigsReceived);

			// Detaches the handlers that OnBingoCardsLoaded attached. The null check covers a stop
			// that happens before any cards loaded.
			_bingoCards?.ForEach(c => c.Activated -= OnCardActivated);
			RemoveRoundBarsController();
			RemoveBarViews();
		}

		protected override void OnDispose()
		{
			_bingoRoomPriorityService.UnregisterItem(_winDeclarePriorityItem);
		}

		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				case DaubAndFillCardBarCompletedEvent eventModel:
					OnCardBarCompleted(eventModel);
					return true;
				default:
					return base.HandleEvent(e);
			}
		}

		private void OnCardBarCompleted(DaubAndFillCardBarCompletedEvent eventModel) =>
			DispatchDivingEvent(new DaubAndFillCardBarCompletedForSideBarEvent(eventModel));

		private void OnDaubAndFillCardConfigsReceived(DaubAndFillCardConfigsModel model)
		{
			// The throw is compiled in only under DEV_BUILD. In other builds, the new model
			// replaces the old one and the bar model list starts empty again.
			if (CardConfigsReceived)
			{
				ThrowCardConfigsReceivedTwiceException();
			}

			_configsModel = model;
			_cardBarModels = new List<DaubAndFillCardBarModel>(_configsModel.cardConfigs.Length);
		}

		/// <summary>
		/// Card activation handlers are attached whether or not configs exist. Without configs, it
		/// reports error 35023 and builds no bars.
		/// </summary>
		private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
		{
			_bingoCards = cards;
			_bingoCards.ForEach(c => c.Activated += OnCardActivated);

			if (CardConfigsReceived)
			{
				if (_daubAndFillInfoProvider.RoundModel.IsSideWidgetActive)
				{
					CreateRoundSideBarController(cards);
				}

				// Views for all cards are built concurrently. Each card appends its model only
				// when it finishes, so _cardBarModels follows completion order, not card order.
				await Task.WhenAll(cards.Select(CreateBarViewsAsync));

				// If the controller stopped while views were building, no bar controllers are
				// created.
				if (IsControllerDead) return;

				await CreateCardProgressBarControllersAsync(cards);
			}
			else
			{
				ThrowCreatingCardsProgressBarsBeforeConfigsReceivedException();
				_errorHandler.Handle(new ReportableError(35023, "Cards progress bars started creating before configs received."));
			}
		}

		private void OnCardActivated(IBingoCard card)
		{
			// Each activated card needs an entry in the configs, because First throws
			// InvalidOperationException when no config matches the card id.
			var cellCollectors = _configsModel.cardConfigs.First(c => c.cardId == card.Id).cellCollectors;
			foreach (var cellCollector in cellCollectors)
			{
				var cardCell = card.Cells.First(c => c.Index == cellCollector.cellIndex);
				// The cell view is hidden so the bar shows in its place, and the cell is pressed
				// with the DaubAndFill initiator.
				card.View.CellsViews[cellCollector.cellIndex].QueueVisibility(false);
				cardCell.ForcePress(CellPressInitiator.DaubAndFill);
			}
		}

		private async Task CreateCardProgressBarControllersAsync(IReadOnlyList<IBingoCard> cards)
		{
			// Slots follow card positions. A card without a config leaves its slot null, and null
			// slots are filtered out before the tasks are awaited.
			var controllerBuildTasks = new Task<Core.OperationResult<DaubAndFillCardBarController>>[cards.Count];

			for (var i = 0; i < cards.Count; i++)
			{
				var bingoCard = cards[i];
				if (_configsModel.cardConfigs.Any(x => x.cardId == bingoCard.Id))
				{
					controllerBuildTasks[i] = _createControllerCommand.CreateControllerAsync<DaubAndFillCardBarController, DaubAndFillCardBarController.Parameters>(new DaubAndFillCardBarController.Parameters(bingoCard.Id, cards, _cardBarModels), token: StopToken);
				}
				else
				{
					ThrowMissingConfigsForCreatingProgressBarOnCardException();
					_errorHandler.Handle(new ReportableError(35023, $"Configs for creating progress bar on card #{bingoCard.Id} weren't received."));
				}
			}

			// All build tasks are awaited together under StopToken. If the result is cancelled, no
			// controllers are stored or added.
			var result = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, TransactionFacadeHelper.WrapTasksWithFunc(controllerBuildTasks.Where(t => t is not null).ToArray()));

			if (result.IsCancelled) return;

			_cardBarControllers = result.Result;
			_cardBarControllers.ForEach(AddController);
		}

		private Task CreateBarViewsAsync(IBingoCard card)
		{
			var cardConfig = _configsModel.cardConfigs.FirstOrDefault(x => x.cardId == card.Id);
			// A card with no config gets no bar view and no entry in _cardBarModels.
			return cardConfig is null ? Task.CompletedTask : SetupBarViewAsync(cardConfig.cellCollectors, card);
		}

		private async Task SetupBarViewAsync(DaubAndFillCellCollectorModel[] cellCollectors, IBingoCard bingoCard)
		{
			var barViews = new Dictionary<int, IDaubAndFillCardBarView>();
			foreach (var cellCollector in cellCollectors)
			{
				// Views are created one collector at a time, each awaited before the next is
				// started.
				var barViewResult = await _daubAndFillViewsFactory.CreateCardBarViewAsync(cellCollector.size, StopToken);

				// A view that finished after a stop or cancellation is disposed, and the card's
				// model is not added.
				if (IsControllerDead || barViewResult.IsCancelled)
				{
					barViewResult.DisposeIfCompleted();
					return;
				}

				var barView = barViewResult.Result;
				barView.SetPosition(GetBarViewPosition(cellCollector.cellIndex, bingoCard));
				bingoCard.View.OverNumPlaceholder.AddChild(barView);
				bingoCard.View.CellsViews[cellCollector.cellIndex].QueueVisibility(false);

				// Keyed by cell index, so a card holds at most one bar per collector cell; a
				// repeated index would make Add throw.
				barViews.Add(cellCollector.cellIndex, barView);
			}
			_cardBarModels.Add(new DaubAndFillCardBarModel(bingoCard.Id, barViews));
		}

		/// <summary>
		/// Maps the cell's position from its button parent's space to world space, then into
		/// OverNumPlaceholder space, so the bar sits over the cell. With translation only, a parent
		/// at world (100,50), a cell at (10,0) and a placeholder at world (80,40) give (30,10).
		/// </summary>
		private static Vector2D GetBarViewPosition(int cellCollectorIndex, IBingoCard bingoCard)
		{
			var cellView = bingoCard.View.CellsViews[cellCollectorIndex];
			var barWorldPosition = cellView.Button.Parent.CalculateLocalToWorld(cellView.Position);
			return bingoCard.View.OverNumPlaceholder.CalculateWorldToLocal(barWorldPosition);
		}

		private void CreateRoundSideBarController(IReadOnlyList<IBingoCard> cards)
		{
			var parameters = new DaubAndFillRoundSideBarController.Parameters(_configsModel.requiredMiniGameItemsCount, cards);
			// The side bar receives the required mini-game item count from the configs, along with
			// all cards.
			_sideBarController = _createControllerCommand.CreateAndAddController<DaubAndFillRoundSideBarController, DaubAndFillRoundSideBarController.Parameters>(this, parameters, null, ViewContext, Canvas);
		}

		private void RemoveRoundBarsController()
		{
			if (_cardBarControllers is not null)
			{
				// RemoveIfNotNull skips null entries. The array is then cleared so a second stop
				// does nothing.
				_cardBarControllers.ForEach(c => this.RemoveIfNotNull(c));
				_cardBarControllers = null;
			}

			this.RemoveIfNotNull(_sideBarController);
		}

		private void RemoveBarViews()
		{
			if (_cardBarModels is not null && _bingoCards is not null)
			{
				foreach (var cardBarModel in _cardBarModels)
				{
					// Uses CardId as an index into _bingoCards, which assumes card ids equal their
					// positions in the loaded list.
					cardBarModel.BarViews.Values.ForEach(v => _bingoCards[cardBarModel.CardId].View.OverNumPlaceholder.RemoveChild(v));
				}

				_cardBarModels = null;
			}
		}

		/// <summary>
		/// Under Conditional, calls to these throw helpers are dropped outside DEV_BUILD, so those
		/// builds carry on after reporting the error.
		/// </summary>
		[Conditional("DEV_BUILD")]
		private static void ThrowCreatingCardsProgressBarsBeforeConfigsReceivedException()
		{
			throw new InvalidOperationException("Cards progress bars started creating before configs received.");
		}

		[Conditional("DEV_BUILD")]
		private static void ThrowMissingConfigsForCreatingProgressBarOnCardException()
		{
			throw new InvalidOperationException("Configs for creating progress bar on card weren't received.");
		}

		[Conditional("DEV_BUILD")]
		private static void ThrowCardConfigsReceivedTwiceException()
		{
			throw new InvalidOperationException("Cards configs were received twice.");
		}
	}
}
