/*
 * Coordinates Bingo90 cards across a round. Initialization registers four animation priority items
 * that every per-card controller shares. Start adds a bingo-animation step to the round-freeze
 * flow builder, adds a wait step to round completion, and subscribes to card and freeze events.
 * When cards load, a Bingo90CardController is created per card, disable and enable steps are
 * added, and the freeze flow is built; each round freeze then runs that flow through an actions
 * queue. Card freeze and unfreeze events keep a list of frozen card ids that the enable step
 * skips, and the list is cleared when the round summary completes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Controllers;
using BB.Commands;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Flows;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	internal class Bingo90RoundCardsController : ControllerBase
	{
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
		private readonly IBingo90FlowBuilder _bingo90FlowBuilder;
		private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
		/// <summary>
		/// These four items are created in OnInitialize and unregistered in OnDispose; between
		/// those calls they are passed to every card controller.
		/// </summary>
		private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoPriorityItem;
		private ObservablePriorityItem<BadBingoAnimationPriority> _badBingoPriorityItem;
		private ObservablePriorityItem<LateBingoAnimationPriority> _lateBingoPriorityItem;
		private ObservablePriorityItem<BadBingoCountdownAnimationPriority> _badBingoCountdownPriorityItem;
		private IReadOnlyFlow _bingoFreezeFlow;
		/// <summary>
		/// The queue is created in OnStart and set to null in OnStop. Round-completion waits check
		/// whether it is executing.
		/// </summary>
		private ActionsExecutionQueue _bingoFreezeFlowQueue;
		private TaskCompletionSource<int> _roundFreezeTaskCompletionSource;
		/// <summary>
		/// Ids of individually frozen cards. Because this is a List, an id added twice needs two
		/// unfreeze events before it is gone.
		/// </summary>
		private readonly IList<int> _frozenCards = new List<int>();

		public Bingo90RoundCardsController(
			BingoEventAggregator bingoEventAggregator,
			ICreateControllerCommand createControllerCommand,
			IBingoRoomPriorityService bingoRoomPriorityService,
			IBingo90FlowBuilder bingo90FlowBuilder,
			IBingoRoomFlowBuilder bingoRoomFlowBuilder)
		{
			_bingoEventAggregator = bingoEventAggregator;
			_createControllerCommand = createControllerCommand;
			_bingoRoomPriorityService = bingoRoomPriorityService;
			_bingo90FlowBuilder = bingo90FlowBuilder;
			_bingoRoomFlowBuilder = bingoRoomFlowBuilder;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
			_goodBingoPriorityItem = _bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation", GoodBingoAnimationPriority.Bingo90, true);
			_badBingoPriorityItem = _bingoRoomPriorityService.RegisterItemFor<BadBingoAnimationPriority>("BadBingoAnimation", BadBingoAnimationPriority.Bingo90, true);
			_lateBingoPriorityItem = _bingoRoomPriorityService.RegisterItemFor<LateBingoAnimationPriority>("LateBingoAnimation", LateBingoAnimationPriority.Bingo90, true);
			_badBingoCountdownPriorityItem = _bingoRoomPriorityService.RegisterItemFor<BadBingoCountdownAnimationPriority>("BadBingoCountdownAnimation", BadBingoCountdownAnimationPriority.Bingo90, true);
		}

		protected override void OnStart()
		{
			_bingoFreezeFlowQueue = new ActionsExecutionQueue(StopToken);

			// Each step carries a Bingo90RoundFreezeFlowStepPriority value. The card steps are
			// added later, when cards are loaded, and the flow is built only then.
			_bingo90FlowBuilder.BingoRoundFreezeFlowBuilder
				.WithVoid((c, t) => ShowBingoAnimation(), Bingo90RoundFreezeFlowStepPriority.BingoAnimation);

			// Round completion gets a task step that holds it back while a freeze-flow run is
			// still executing.
			_bingoRoomFlowBuilder.RoundCompletionFlowBuilder
				.WithTask(
					(c, token) => RoundOverWaitForRoundFreezeCompleteAsync(token),
					RoundCompletionFlowStepPriority.CheckBingo90CelebrationComplete);

			_bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
			_bingoEventAggregator.Service.RoundFreezeStarted.Subscribe(OnRoundFreezeStarted);
			_bingoEventAggregator.Service.CardFreezeCalled.Subscribe(OnCardFreeze);
			_bingoEventAggregator.Room.CardUnfreezed.Subscribe(OnCardUnfreeze);
			_bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
		}

		protected override void OnStop()
		{
			_bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
			_bingoEventAggregator.Service.RoundFreezeStarted.Unsubscribe(OnRoundFreezeStarted);
			_bingoEventAggregator.Service.CardFreezeCalled.Unsubscribe(OnCardFreeze);
			_bingoEventAggregator.Room.CardUnfreezed.Unsubscribe(OnCardUnfreeze);
			_bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);

			_bingoFreezeFlowQueue = null;
		}

		protected override void OnDispose()
		{
			_bingoRoomPriorityService.UnregisterItem(_goodBingoPriorityItem);
			_bingoRoomPriorityService.UnregisterItem(_badBingoPriorityItem);
			_bingoRoomPriorityService.UnregisterItem(_lateBingoPriorityItem);
			_bingoRoomPriorityService.UnregisterItem(_badBingoCountdownPriorityItem);
		}

		private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
		{
			foreach (IBingoCard card in cards)
			{
				var parameters =
					new Bingo90CardController.Parameters(
						card,
						_goodBingoPriorityItem,
						_badBingoPriorityItem,
						_lateBingoPriorityItem,
						_badBingoCountdownPriorityItem);
				_createControllerCommand.CreateAndAddController<Bingo90CardController, Bingo90CardController.Parameters>(
					this, parameters);
			}

			// Both steps capture this call's card list, so the built flow acts on exactly the
			// cards loaded here.
			_bingo90FlowBuilder.BingoRoundFreezeFlowBuilder
				.WithVoid((c, t) => DisableBingoCards(cards), Bingo90RoundFreezeFlowStepPriority.DisableCards);

			_bingo90FlowBuilder.BingoRoundFreezeFlowBuilder
				.WithVoid((c, t) => EnableBingoCards(cards), Bingo90RoundFreezeFlowStepPriority.EnableCards);

			// Until this runs, _bingoFreezeFlow is null and OnRoundFreezeStarted ignores freezes.
			_bingoFreezeFlow = _bingo90FlowBuilder.BingoRoundFreezeFlowBuilder.Build("Bingo90 freeze flow",
				new Bingo90FlowContext(this), StopToken);
		}

		private void OnRoundFreezeStarted(BingoRoundFreezeDataModel freezeData)
		{
			if (_bingoFreezeFlow != null)
			{
				// Runs are enqueued, so a freeze arriving during a run waits for it.
				// AvoidUnobserved is attached because the returned task is not awaited.
				_bingoFreezeFlowQueue.EnqueueAndExecuteAsync(() => _bingoFreezeFlow.RunAsync()).AvoidUnobserved();
			}
		}

		private void ShowBingoAnimation()
		{
			DispatchDivingEvent(ShowBingoAnimationRequested.Default);
		}

		private void EnableBingoCards(IReadOnlyList<IBingoCard> cards)
		{
			foreach (IBingoCard card in cards)
			{
				// Cards frozen individually stay disabled after the round freeze. For example,
				// with cards 1, 2 and 3 and card 2 frozen, only cards 1 and 3 are enabled.
				if (!IsCardFrozen(card))
				{
					card.View.Enabled = true;
				}
			}
		}

		private static void DisableBingoCards(IReadOnlyList<IBingoCard> cards)
		{
			cards.ForEach(x => x.View.Enabled = false);
		}

		private Task RoundOverWaitForRoundFreezeCompleteAsync(CancellationToken token)
		{
			// If nothing is running, round completion can proceed at once.
			if (!_bingoFreezeFlowQueue.IsActionExecuting)
			{
				return Task.CompletedTask;
			}

			_roundFreezeTaskCompletionSource = new TaskCompletionSource<int>();
			// TrySet calls are used because cancellation and queue completion may both happen.
			// Whichever comes first settles the task, and the other is ignored.
			token.Register(() => _roundFreezeTaskCompletionSource.TrySetCanceled());

			_bingoFreezeFlowQueue.ExecutionCompleted += () => _roundFreezeTaskCompletionSource.TrySetResult(0);
			return _roundFreezeTaskCompletionSource.Task;
		}

		private void OnCardFreeze(CardFreezeDataModel model)
		{
			_frozenCards.Add(model.CardId);
		}

		private void OnCardUnfreeze(int cardId)
		{
			_frozenCards.Remove(cardId);
		}

		private void OnRoundSummaryCompleted()
		{
			// Frozen ids last until the round summary finishes, so the next round starts with
			// none.
			_frozenCards.Clear();
		}

		private bool IsCardFrozen(IBingoCard card)
		{
			return _frozenCards.Contains(card.Id);
		}
	}

	/// <summary>
	/// Carries no data. The private constructor leaves Default as the only instance, which
	/// ShowBingoAnimation dispatches as a diving event.
	/// </summary>
	internal class ShowBingoAnimationRequested : IEvent
	{
		private ShowBingoAnimationRequested()
		{
		}

		public static readonly IEvent Default = new ShowBingoAnimationRequested();
	}
}
