/*
 * Drives one Bingo 90 card's reactions to good, bad and late bingo results, card freezes and
 * round-state changes. Each handler drops events for other card ids, and events whose priority
 * item is not top priority. Good bingos are queued, one shown per ShowBingoAnimationRequested,
 * until more users have won than the top-place count; after that they show at once. A good bingo
 * daubs winning cells row by row, may add a full-house animation, and shows the collection-item
 * animation once. A freeze shows a countdown, then undaubs invalid cells and raises CardUnfreezed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.Common.Extension;
using BB.Features.Communication;
using BB.Utils;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class Bingo90CardController : ControllerBase
	{
		public override bool HasFastInitialization => true;

		/// <summary>
		/// Bundles the card and its four animation priority items so they can be passed as one
		/// constructor argument.
		/// </summary>
		public class Parameters
		{
			public readonly IBingoCard Card;
			public readonly ObservablePriorityItem<GoodBingoAnimationPriority> GoodBingoPriorityItem;
			public readonly ObservablePriorityItem<BadBingoAnimationPriority> BadBingoPriorityItem;
			public readonly ObservablePriorityItem<LateBingoAnimationPriority> LateBingoPriorityItem;
			public readonly ObservablePriorityItem<BadBingoCountdownAnimationPriority> BadBingoCountdownPriorityItem;

			public Parameters(IBingoCard card,
			                  ObservablePriorityItem<GoodBingoAnimationPriority> goodBingoPriorityItem,
			                  ObservablePriorityItem<BadBingoAnimationPriority> badBingoPriorityItem,
			                  ObservablePriorityItem<LateBingoAnimationPriority> lateBingoPriorityItem,
			                  ObservablePriorityItem<BadBingoCountdownAnimationPriority> badBingoCountdownPriorityItem)
			{
				Card = card;
				GoodBingoPriorityItem = goodBingoPriorityItem;
				BadBingoPriorityItem = badBingoPriorityItem;
				LateBingoPriorityItem = lateBingoPriorityItem;
				BadBingoCountdownPriorityItem = badBingoCountdownPriorityItem;
			}
		}

		[NotNull] private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
		[NotNull] private readonly BingoEventAggregator _bingoEventAggregator;
		[NotNull] private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
		[NotNull] private readonly IBingo90ViewsFactory _bingo90ViewsFactory;
		[NotNull] private readonly GameSession _gameSession;
		[NotNull] private readonly IColorConverter _colorConverter;
		[NotNull] private readonly IBingoCard _card;
		[NotNull] private readonly ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoPriorityItem;
		[NotNull] private readonly ObservablePriorityItem<BadBingoAnimationPriority> _badBingoPriorityItem;
		[NotNull] private readonly ObservablePriorityItem<LateBingoAnimationPriority> _lateBingoPriorityItem;
		[NotNull] private readonly ObservablePriorityItem<BadBingoCountdownAnimationPriority> _badBingoCountdownPriorityItem;
		/// <summary>
		/// Holds cells that already had a bingo dauber animation. GetRowsOfCellIndexes skips these,
		/// so overlapping winning patterns only animate the cells that are new.
		/// </summary>
		[NotNull] private readonly HashSet<int> _appliedBingoCellIndexes = new HashSet<int>();
		/// <summary>
		/// Holds good-bingo results that wait for a ShowBingoAnimationRequested event while the won
		/// count is still within the top places.
		/// </summary>
		[NotNull] private readonly Queue<BingoCallResultDataModel> _bingoResultQueue = new Queue<BingoCallResultDataModel>();
		private readonly int _bingoDauberAnimationDelayMs;
		private readonly int _bingoTopPlacesCount;

		/// <summary>
		/// Set after the first collection-item animation, so that animation plays at most once per
		/// controller.
		/// </summary>
		private bool _isCollectionItemWon;
		/// <summary>
		/// Counts every UserWon event with no card id filter, and is compared with
		/// _bingoTopPlacesCount in OnGoodBingoCalled.
		/// </summary>
		private int _wonBingosCount;
		/// <summary>
		/// Assigned only by AddBadBingoCountdownAnimationAsync and cleared by
		/// RemoveBadBingoCountdownAnimation.
		/// </summary>
		[CanBeNull] private IBadBingoCountdownView _badBingoCountdownView;

		public Bingo90CardController([NotNull] Parameters parameters,
		                             [NotNull] IBingoRoomPriorityService bingoRoomPriorityService,
		                             [NotNull] BingoEventAggregator bingoEventAggregator,
		                             [NotNull] IBingoCardsInfoProvider bingoCardsInfoProvider,
		                             [NotNull] IBingo90ViewsFactory bingo90ViewsFactory,
		                             [NotNull] IBingo90InfoProvider bingo90InfoProvider,
		                             [NotNull] GameSession gameSession,
		                             [NotNull] IColorConverter colorConverter)
		{
			_bingoRoomPriorityService = bingoRoomPriorityService;
			_bingoEventAggregator = bingoEventAggregator;
			_bingoCardsInfoProvider = bingoCardsInfoProvider;
			_bingo90ViewsFactory = bingo90ViewsFactory;
			_gameSession = gameSession;
			_colorConverter = colorConverter;

			_card = parameters.Card;
			_goodBingoPriorityItem = parameters.GoodBingoPriorityItem;
			_badBingoPriorityItem = parameters.BadBingoPriorityItem;
			_lateBingoPriorityItem = parameters.LateBingoPriorityItem;
			_badBingoCountdownPriorityItem = parameters.BadBingoCountdownPriorityItem;

			_bingoDauberAnimationDelayMs = bingo90InfoProvider.Config.BingoDauberAnimationDelayMs;
			_bingoTopPlacesCount = bingo90InfoProvider.Config.BingoTopPlacesCount;
		}

		protected override void OnInitialize()
		{
		}

		protected override void OnStart()
		{
			// Each subscription here is undone in OnStop. The late-bingo subscription is gated on
			// IsLateBingoEnabled in both methods.
			_bingoEventAggregator.Service.UserWon.Subscribe(OnUserWon);
			_bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
			_bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBadBingoCalled);
			_bingoEventAggregator.Service.CardFreezeCalled.Subscribe(OnCardFreezeCalled);
			_bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
			
			if (_bingoCardsInfoProvider.IsLateBingoEnabled) 
				_bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnLateBingoCalled);
		}

		protected override void OnStop()
		{
			_bingoEventAggregator.Service.UserWon.Unsubscribe(OnUserWon);
			_bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
			_bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBadBingoCalled);
			_bingoEventAggregator.Service.CardFreezeCalled.Unsubscribe(OnCardFreezeCalled);
			_bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);

			if (_bingoCardsInfoProvider.IsLateBingoEnabled)
				_bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnLateBingoCalled);
		}

		protected override void OnDispose() { }

		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				case ShowBingoAnimationRequested _:
				{
					// Each request dequeues at most one queued result. On an empty queue the
					// request does nothing but is still reported as handled.
					if (_bingoResultQueue.TryDequeue(out var model))
						ShowGoodBingoAnimationAsync(model).AvoidUnobserved();
					return true;
				}

				default: return base.HandleEvent(e);
			}
		}

		private void OnGoodBingoCalled(BingoCallResultDataModel model)
		{
			if (_card.Id != model.cardId || !_bingoRoomPriorityService.IsTopPriority(_goodBingoPriorityItem))
				return;

			// Example with _bingoTopPlacesCount 3: after three UserWon events the count is 3,
			// which is not greater, so the result is queued. After a fourth event the count is 4
			// and the animation plays immediately.
			if (_wonBingosCount > _bingoTopPlacesCount)
			{
				ShowGoodBingoAnimationAsync(model).AvoidUnobserved();
				return;
			}

			_bingoResultQueue.Enqueue(model);
		}

		private void OnBadBingoCalled(BingoCallResultDataModel model)
		{
			if (_card.Id != model.cardId || !_bingoRoomPriorityService.IsTopPriority(_badBingoPriorityItem))
				return;

			PlayBadBingoAnimationAsync().AvoidUnobserved();
		}

		private void OnLateBingoCalled(BingoCallResultDataModel model)
		{
			if (_card.Id != model.cardId || !_bingoRoomPriorityService.IsTopPriority(_lateBingoPriorityItem))
				return;

			PlayLateBingoAnimationAsync().AvoidUnobserved();
		}

		private void OnCardFreezeCalled(CardFreezeDataModel model)
		{
			if (_card.Id != model.CardId || !_bingoRoomPriorityService.IsTopPriority(_badBingoCountdownPriorityItem))
				return;

			PlayBadBingoCountdownAnimationAsync(model).AvoidUnobserved();
		}

		private void OnUserWon(BingoUserDataModel _)
		{
			_wonBingosCount++;
		}

		private void OnRoundStateChanged(BingoRoundState state)
		{
			// pause bad bingo countdown timer if round is ended
			if (state == BingoRoundState.Complete && _badBingoCountdownView != null)
				_badBingoCountdownView.PauseTimer();
		}

		private async Task ShowGoodBingoAnimationAsync(BingoCallResultDataModel bingoModel)
		{
			// The dauber animation runs only when a winning pattern is present, and the full-house
			// animation only when the card is no longer playable. Both run concurrently and are
			// awaited together.
			await Task.WhenAll
			(
				!bingoModel.winningPattern.IsNullOrEmpty() ? ShowBingoDauberAnimationAsync(bingoModel.winningPattern) : Task.CompletedTask,
				!bingoModel.isCardPlayable ? PlayFullHouseBingoAnimationAsync() : Task.CompletedTask
			);

			// The controller can be stopped while the animations run, so the card view is not
			// touched after that.
			if (IsControllerDead) return;

			if (!_isCollectionItemWon)
			{
				((IBingo90CardView) _card.View).ShowCollectionItemAchievedAnimation();
				_isCollectionItemWon = true;
			}
		}

		private async Task PlayFullHouseBingoAnimationAsync()
		{
			var operationResult = await _bingo90ViewsFactory.CreateFullHouseBingoAnimationViewAsync(StopToken);

			// If view creation did not complete, no animation is added or played.
			if (operationResult.IsCompleted)
			{
				var fullHouseBingoAnimation = operationResult.Result;
				_card.View.BingoPlaceholder.AddChild(fullHouseBingoAnimation);
				fullHouseBingoAnimation.Play();
			}
		}

		private async Task PlayBadBingoAnimationAsync()
		{
			var operationResult = await _bingo90ViewsFactory.CreateBadBingoAnimationViewAsync(StopToken);

			if (operationResult.IsCompleted)
			{
				var cardView = (IBingo90CardView) _card.View;

				// The card is darkened and the animation goes into the countdown placeholder, the
				// same placeholder used by the late-bingo animation and the countdown view.
				cardView.DarkenCard();
				var badBingoAnimation = operationResult.Result;
				cardView.BadBingoCountdownPlaceholder.AddChild(badBingoAnimation);
				badBingoAnimation.Play();
			}
		}

		private async Task PlayLateBingoAnimationAsync()
		{
			var operationResult = await _bingo90ViewsFactory.CreateLateBingoAnimationViewAsync(StopToken);

			if (operationResult.IsCompleted)
			{
				var cardView = (IBingo90CardView) _card.View;

				cardView.DarkenCard();
				var lateBingoAnimation = operationResult.Result;
				cardView.BadBingoCountdownPlaceholder.AddChild(lateBingoAnimation);
				lateBingoAnimation.Play();
			}
		}

		private async Task PlayBadBingoCountdownAnimationAsync(CardFreezeDataModel model)
		{
			await AddBadBingoCountdownAnimationAsync();

			// AddBadBingoCountdownAnimationAsync does not assign the view when creation was
			// cancelled or the controller is stopping, so a null view means there is nothing to
			// run.
			if (!IsControllerAlive || _badBingoCountdownView == null)
				return;

			// The TimerStopped awaiter is hooked before StartTimer is called, so a stop raised
			// once the timer runs is not missed. The awaiter is also tied to StopToken.
			var timerStoppedTask = TaskUtils.FromEventSafe(a => _badBingoCountdownView.TimerStopped += a,
			                                               a => _badBingoCountdownView.TimerStopped -= a,
			                                               StopToken);

			_card.View.SetCardFreeze();

			_badBingoCountdownView.StartTimer(model.FrozenUntilDateTime);

            // The steps are chained in this order: show the countdown for the time left until
            // FrozenUntilDateTime, wait for the timer to stop, raise CardUnfreezing, remove the
            // freeze look, then hide the countdown view.
            await new Flow(StopToken, "Bingo90CardController:PlayBadBingoCountdownAnimationAsync: " + GetType().Name)
                .WithTask(() => _badBingoCountdownView.ShowAsync(model.FrozenUntilDateTime.TimeLeft()))
                .WithTask(() => timerStoppedTask)
				.WithVoid(() => _bingoEventAggregator.Room.CardUnfreezing.Raise(model.CardId))
				.WithVoid(_card.View.RemoveCardFreeze)
				.WithTask(() => _badBingoCountdownView.HideAsync())
                .Run();

            if (IsControllerDead) return;

            // After the freeze, the card is re-enabled, invalid daubs are cleared and the
            // countdown view is disposed before CardUnfreezed is raised.
            _card.View.Enabled = true;
			UnDaubNotValidDaubedCells();
			RemoveBadBingoCountdownAnimation();

			_bingoEventAggregator.Room.CardUnfreezed.Raise(model.CardId);
		}

		private Task ShowBingoDauberAnimationAsync([NotNull] IReadOnlyList<int> cellIndexes)
		{
			if (cellIndexes.Count == 0)
				return Task.CompletedTask;

			// Rows animate concurrently, while the cells within a row animate in sequence. Indexes
			// are marked as applied only after grouping, so this pattern's own cells are still
			// animated.
			var rowsCellIndexes = GetRowsOfCellIndexes(cellIndexes);
			var sequenceTasks = new Task[rowsCellIndexes.Count];

			for (var i = 0; i < rowsCellIndexes.Count; i++)
			{
				var indexes = rowsCellIndexes[i];
				indexes.ForEach(x => _appliedBingoCellIndexes.Add(x));
				sequenceTasks[i] = ShowRowBingoDauberAnimationAsync(indexes);
			}

			return Task.WhenAll(sequenceTasks);
		}

		[NotNull]
		private IReadOnlyList<IReadOnlyList<int>> GetRowsOfCellIndexes(IReadOnlyList<int> cellIndexes)
		{
			// The sorted queue is consumed in step with the column-major scan below, which finds
			// each index only if the indexes ascend.
			var orderedCellIndexes = new Queue<int>(cellIndexes.OrderBy(x => x));
			var rows = new List<int>[_card.RowsCount];

			for (var i = 0; i < _card.RowsCount; i++)
				rows[i] = new List<int>();

			// Dequeue cannot hit an empty queue here because the caller returns early on an empty
			// list.
			var cellIndex = orderedCellIndexes.Dequeue();

			for (var column = 0; column < _card.ColumnsCount; column++)
			{
				for (var row = 0; row < _card.RowsCount; row++)
				{
					// Cells are numbered column by column. With 3 rows, index 7 is column 2, row
					// 1. The pattern [7, 1, 4] sorts to 1, 4, 7; all three are in row 1 (columns
					// 0, 1 and 2), giving one row list [1, 4, 7].
					var index = column * _card.RowsCount + row;
					if (index != cellIndex)
						continue;

					// A cell that was already animated still advances the queue but is not added
					// to its row.
					if (!_appliedBingoCellIndexes.Contains(index))
						rows[row].Add(cellIndex);

					// When the queue runs out, TryDequeue sets cellIndex to 0. The scan then
					// continues from the next column, where every index is at least RowsCount, so
					// nothing more matches.
					if (!orderedCellIndexes.TryDequeue(out cellIndex))
						break;
				}
			}

			// Rows with no new cells are dropped, so the result can have fewer entries than
			// RowsCount.
			return rows.Where(x => x.Count > 0).ToArray();
		}

		private async Task ShowRowBingoDauberAnimationAsync([NotNull] IReadOnlyList<int> cellIndexes)
		{
			var showBingoDauberTask = Task.CompletedTask;

			// Each cell's animation is started, then the configured delay is waited on that cell's
			// frame pulse before the next cell, which staggers the animations. Only the last
			// cell's task is awaited at the end.
			foreach (var cellIndex in cellIndexes)
			{
				var cellView = (IBingo90CardCellView) _card.CellsByIndexes[cellIndex].View;
				var color = _colorConverter.ToColor(_gameSession.UserInventory.DauberColor);
				showBingoDauberTask = cellView.ShowBingoDauberAnimationAsync(color);

				await MonosyneTimer.WaitSafeAsync(_bingoDauberAnimationDelayMs, cellView.FramePulse, StopToken);
				if (IsControllerDead) return;
			}

			await showBingoDauberTask;
		}

		private async Task AddBadBingoCountdownAnimationAsync()
		{
			var badBingoCountdownViewOpResult = await _bingo90ViewsFactory.CreateBadBingoCountdownViewAsync(StopToken);
			// When stopping or cancelled, the view is neither assigned to the field nor attached
			// to the placeholder.
			if (StopToken.IsCancellationRequested || badBingoCountdownViewOpResult.IsCancelled)
			{
				badBingoCountdownViewOpResult.DisposeIfCompleted();
				return;
			}

			_badBingoCountdownView = badBingoCountdownViewOpResult.Result;
			_card.View.BadBingoCountdownPlaceholder.AddChild(_badBingoCountdownView);
		}

		private void RemoveBadBingoCountdownAnimation()
		{
			if (_badBingoCountdownView != null)
			{
				// Nulling the field keeps OnRoundStateChanged from pausing a view that has already
				// been disposed.
				_badBingoCountdownView.RemoveFromParent(ComponentRemoveMode.Dispose);
				_badBingoCountdownView = null;
			}
		}

		private void UnDaubNotValidDaubedCells()
		{
			_card.Cells.ForEach
			(
				c =>
				{
					// Cells that are daubed but not validly daubed are reset to undaubed, with
					// isUserDaubed passed as true.
					if (c.IsDaubed && !c.IsValidDaubed)
						c.SetDaubState(isDaubed: false, isUserDaubed: true);
				}
			);
		}
	}
}
