/*
 * Round summary step that plays the double payout view and then flies the bonus coins and credits
 * to their targets. Entering shows the view, runs the reward animation and exits. OnExitingAsync
 * hides the view again unless cancellation was requested. The bonus amounts arrive in Parameters,
 * which DoublePayoutStateFactory fills with the halves it splits off the round's card and rank
 * rewards.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.DoublePayout.RoundSummary
{
	internal class DoublePayoutState : RoundSummaryState<IDoublePayoutStateView>
	{
		public DoublePayoutState(Parameters parameters
			, IRoundSummaryRewardsAnimationsFactory animationsFactory
			, IUiFactory uiFactory
			, IRoundSummaryCollectItemsHandler[] itemsHandlers)
			: base(parameters, uiFactory, itemsHandlers)
		{
			_parameters = parameters;
			_animationsFactory = animationsFactory;
		}

		public override int Order => 67;

		protected override async Task OnEnteringAsync()
		{
			await base.OnEnteringAsync();

			// Cancelled before anything was shown: finish without showing the view or animating
			// rewards.
			if (CancellationToken.IsCancellationRequested)
			{
				DoFinish();
				return;
			}

			await StateView.ShowDoublePayoutAsync();

			// Cancelled after the view appeared: skip the rewards and exit. OnExitingAsync then
			// skips the hide as well, because the token is still cancelled.
			if (CancellationToken.IsCancellationRequested)
			{
				DoExit();
				return;
			}

			await ShowRewardsAsync();
			DoExit();
		}

		protected override async Task OnExitingAsync()
		{
			// The hide animation is skipped on cancellation, but the base exit logic runs in both
			// cases.
			if (!CancellationToken.IsCancellationRequested)
			{
				await StateView.HideDoublePayoutAsync();
			}

			await base.OnExitingAsync();
		}

		private Task ShowRewardsAsync()
		{
			RewardModel coins = _parameters.CoinsReward;
			RewardModel credits = _parameters.CreditsReward;

			// Zero-length placeholder, kept when neither amount is above zero, so the returned
			// task still completes normally.
			AbstractAction animation = new EmptyIntervalAction(0f);
			// Both bonuses positive: the two fly animations run side by side. For example, coins
			// 50 and credits 0 fall through to the next branch and animate coins alone.
			if (coins.Amount > 0 && credits.Amount > 0)
			{
				animation = new Parallel(
					_animationsFactory.CreateDoubleAccuredFlyAnimation(coins, View, RoundSummaryContext, false),
					_animationsFactory.CreateDoubleAccuredFlyAnimation(credits, View, RoundSummaryContext, false)
				);
			}
			else if (coins.Amount > 0)
			{
				animation = _animationsFactory.CreateDoubleAccuredFlyAnimation(coins, View, RoundSummaryContext, false);
			}
			else if (credits.Amount > 0)
			{
				animation = _animationsFactory.CreateDoubleAccuredFlyAnimation(credits, View, RoundSummaryContext, false);
			}

			// Driven by FramePulse with a default token, so the state's CancellationToken does not
			// interrupt the animation once it has started.
			return animation.StartActionAsync(FramePulse, default(System.Threading.CancellationToken));
		}

		/// <summary>
		/// Keeps both bonus rewards in its own fields for ShowRewardsAsync, in addition to passing
		/// them to the base parameters.
		/// </summary>
		public class Parameters : RoundSummaryStateParameters
		{
			public readonly RewardModel CoinsReward;
			public readonly RewardModel CreditsReward;

			public Parameters(RewardModel coinsReward, RewardModel creditsReward)
				: base(coinsReward, creditsReward)
			{
				CoinsReward = coinsReward;
				CreditsReward = creditsReward;
			}
		}

		private readonly Parameters _parameters;
		private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
	}
}
