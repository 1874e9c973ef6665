/*
 * Builds the daub-to-collect round summary state for a round. Create claims the DaubToCollect mod
 * rewards and yields one state carrying them and the round's collected daub count, or yields
 * nothing when no rewards were claimed.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.DaubToCollect.RoundSummary
{
	internal class DaubToCollectStateFactory : IRoundSummaryStatesSetFactory
	{
		private readonly IRoundSummaryRewardsFacade _rewardsFacade;
		private readonly Func<DaubToCollectState.Parameters, DaubToCollectState> _createDaubToCollectStateFunc;


		public DaubToCollectStateFactory(IRoundSummaryRewardsFacade rewardsFacade,
			Func<DaubToCollectState.Parameters, DaubToCollectState> createDaubToCollectStateFunc)
		{
			_rewardsFacade = rewardsFacade;
			_createDaubToCollectStateFunc = createDaubToCollectStateFunc;
		}


		/// <summary>
		/// This is an iterator, so the claim runs only when the result is enumerated.
		/// </summary>
		public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
		{
			var rewards = _rewardsFacade
				.ClaimModRewards(new[] {RewardEvent.DaubToCollect});

			if (rewards.Count > 0)
			{
				yield return _createDaubToCollectStateFunc(
					new DaubToCollectState.Parameters(rewards, context.RoundInfo.DaubsCollected));
			}
		}
	}
}
