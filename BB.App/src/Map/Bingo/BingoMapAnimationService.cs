/*
 * Runs city progress steps after the gift center closes. Start stores the controller and
 * subscribes to the gift center open and close events. A close with any result other than
 * Selection waits for the LevelInProgress modal state and, while holding it, runs three steps in
 * order: map animations, dispatch of completed milestone objectives, and the quest completion
 * trigger. Opening the gift center cancels any pending wait. Stop unsubscribes, cancels, and
 * clears the controller, so Start must come before any events arrive.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Events;
using BB.Features.MapMilestones;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.App.Map.Bingo
{
	public class BingoMapAnimationService : IBingoMapAnimationService
	{
		private readonly GiftCenterEventAggregator _giftCenterEventAggregator;
		private readonly IMapAnimationExecutor _mapAnimationExecuter;
		private readonly IGameStateManager _gameStateManager;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IDispatchMapMilestoneCompletedObjectiveCommand _dispatchCompletedObjectivesCommand;
		/// <summary>
		/// Cancelled when the gift center opens and on Stop, which abandons any close handler still
		/// waiting for the modal state.
		/// </summary>
		private readonly RepeatableCancellationTokenSource _repeatableTokenSource;

		/// <summary>
		/// Set by Start and cleared by Stop. The handlers read it for the stop token and pass it to
		/// every step.
		/// </summary>
		private ControllerBase _controller;

		public BingoMapAnimationService(GiftCenterEventAggregator giftCenterEventAggregator,
			IMapAnimationExecutor mapAnimationExecuter,
			IGameStateManager gameStateManager,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			IDispatchMapMilestoneCompletedObjectiveCommand dispatchCompletedObjectivesCommand)
		{
			_giftCenterEventAggregator = giftCenterEventAggregator;
			_mapAnimationExecuter = mapAnimationExecuter;
			_gameStateManager = gameStateManager;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_dispatchCompletedObjectivesCommand = dispatchCompletedObjectivesCommand;
			_repeatableTokenSource = new RepeatableCancellationTokenSource();
		}

		public void Start(ControllerBase controller)
		{
			_controller = controller;
			_giftCenterEventAggregator.GiftCenterOpened.Subscribe(OnGiftCenterOpened);
			_giftCenterEventAggregator.GiftCenterClosed.Subscribe(OnGiftCenterClosed);
		}

		/// <summary>
		/// Unsubscribes first so no new handler can start, then cancels the handlers that are
		/// already waiting.
		/// </summary>
		public void Stop()
		{
			_giftCenterEventAggregator.GiftCenterOpened.Unsubscribe(OnGiftCenterOpened);
			_giftCenterEventAggregator.GiftCenterClosed.Unsubscribe(OnGiftCenterClosed);
			_repeatableTokenSource.Cancel();
			_controller = null;
		}

		/// <summary>
		/// An async void event handler: callers cannot await it or observe its exceptions.
		/// </summary>
		private async void OnGiftCenterClosed(GiftCenterResult giftCenterResult)
		{
			if (giftCenterResult == GiftCenterResult.Selection)
			{
				return;
			}
		
			// The wait ends early if the controller stops, if the gift center reopens, or if Stop
			// is called.
			using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_controller.StopToken, _repeatableTokenSource.Token))
			{
				var token = linkedTokenSource.Token;
				OperationResult<System.IDisposable> modalStateResult = await _gameStateManager.WaitAndSetModalStateAsync(GameState.LevelInProgress, token);
				// When the wait does not complete, for example because it was cancelled, no step
				// runs.
				if (modalStateResult.IsCompleted)
				{
					// The modal state is held for the whole flow and released when the result is
					// disposed.
					using (modalStateResult.Result)
					{
						// The flow receives only the controller's stop token, so reopening the
						// gift center after the modal state is acquired does not cancel the flow.
						await new Flow(_controller.StopToken, "City progress flow")
							.WithTask(ShowAnimationsAsync)
							.WithTask(ShowCompletedObjectivesAsync)
							.WithTask(ShowQuestCompletionAsync)
							.Run();
					}
				}
			}
		}
		
		private void OnGiftCenterOpened()
		{
			_repeatableTokenSource.Cancel();
		}
		
		private Task ShowAnimationsAsync()
		{
			return _mapAnimationExecuter.ExecuteAsync(_controller);
		}

		private Task ShowCompletedObjectivesAsync()
		{
			return _dispatchCompletedObjectivesCommand.ExecuteAsync(_controller);
		}

		private Task ShowQuestCompletionAsync()
		{
			return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.QuestCompletion, _controller);
		}
	}
}
