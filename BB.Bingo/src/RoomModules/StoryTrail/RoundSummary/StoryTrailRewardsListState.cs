/*
 * Round summary state that shows one StoryTrail rewards list, either collected milestones or grand
 * rewards, chosen by Parameters.Type. The type decides both the state's Order (58 or 60) and which
 * view the factory creates. On entering, it puts the view into the frame. It then runs a flow that
 * starts the show animation, waits for the view's ReadyToShowRewards event, plays the rewards list
 * command into the view's placeholder, and waits for the show animation to end before exiting.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary
{
	internal class StoryTrailRewardsListState : RoundSummaryState<IRoundSummaryFrameStateView>
	{
		private readonly Parameters _parameters;
		private readonly IStoryTrailViewsFactory _viewsFactory;
		private readonly int _order;
		private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;


		public StoryTrailRewardsListState(
			Parameters parameters,
			Assets.IUiFactory uiFactory,
			IRoundSummaryCollectItemsHandler[] itemsHandlers,
			IStoryTrailViewsFactory viewsFactory,
			Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc)
			: base(parameters, uiFactory, itemsHandlers)
		{
			_parameters = parameters;
			_viewsFactory = viewsFactory;
			_createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
			// Computed once here, so an unsupported Type throws when the state is constructed
			// rather than later.
			_order = GetOrder();
		}


		public override int Order => _order;


		protected override async Task OnEnteringAsync()
		{
			await base.OnEnteringAsync();
			// Cancelled during base entering: exit without creating any view.
			if (CancellationToken.IsCancellationRequested)
			{
				DoExit();
				return;
			}

			var modViewResult = await CreateRewardsListViewAsync()
								.ThenDisposeResultIfCancelledAsync(CancellationToken);
			// A cancelled load ends the state with DoFinish, whereas cancellation before loading
			// uses DoExit.
			if (modViewResult.IsCancelled)
			{
				DoFinish();
				return;
			}

			var modView = modViewResult.Result;
			StateView.SetView(modView);
			StateView.Static();

			var showRewardsCommand = _createShowRewardsListsCommandFunc.Invoke(View, RoundSummaryContext);
			// Captured by the lambdas: WithVoid stores the real show task, and the last step's
			// lambda reads the variable when that step runs.
			var showStateTask = Task.CompletedTask;
			// Subscribed before the flow starts, so a ReadyToShowRewards raised early in the show
			// animation is not missed.
			var waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
				(action) => modView.ReadyToShowRewards += action,
				(action) => modView.ReadyToShowRewards -= action,
				CancellationToken);

			await new Flow(CancellationToken, "ShowRewardsListStateFlow")
				.WithVoid(() => showStateTask = modView.ShowAsync())
				.WithTask(() => waitReadyToShowRewardsEventTask)
				.WithTask(() => showRewardsCommand.ExecuteAsync(modView.RewardsListPlaceholder, _parameters.RewardsToDisplay, FramePulse, RoundSummaryShowRewardsCommandConfig.Default, CancellationToken))
				.WithTask(() => showStateTask)
				.Run();


			DoExit();
		}


		private int GetOrder()
		{
			switch (_parameters.Type)
			{
				case StoryTrailSummaryRewardsListStateType.CollectedMilestones:
					// Collected milestones get Order 58 and grand rewards get 60.
					return 58;

				case StoryTrailSummaryRewardsListStateType.GrandRewards:
					return 60;

				default:
					throw new ArgumentOutOfRangeException(nameof(Type), _parameters.Type, null);
			}
		}


		/// <summary>
		/// Returns the factory's task directly; an unsupported Type throws synchronously, as in
		/// GetOrder.
		/// </summary>
		private Task<OperationResult<IStoryTrailSummaryRewardsListView>> CreateRewardsListViewAsync()
		{
			switch (_parameters.Type)
			{
				case StoryTrailSummaryRewardsListStateType.CollectedMilestones:
					return _viewsFactory.CreateSummaryCollectedMilestonesViewAsync(CancellationToken);

				case StoryTrailSummaryRewardsListStateType.GrandRewards:
					return _viewsFactory.CreateSummaryGrandRewardsViewAsync(CancellationToken);

				default:
					throw new ArgumentOutOfRangeException(nameof(Type), _parameters.Type, null);
			}
		}


		public class Parameters : RoundSummaryStateParameters
		{
			public readonly IReadOnlyCollection<RewardModel> RewardsToDisplay;
			public readonly StoryTrailSummaryRewardsListStateType Type;


			public Parameters(IReadOnlyCollection<RewardModel> rewardsToDisplay, StoryTrailSummaryRewardsListStateType type) : base(Array<RewardModel>.Empty)
			{
				RewardsToDisplay = rewardsToDisplay;
				Type = type;
			}
		}
	}
}
