/*
 * Supplies the round summary with at most one MatchTwoDaubsState. It claims this event's mod
 * rewards and, only if there are any, builds the state through the injected factory delegate.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.RoundSummary
{
    internal class MatchTwoDaubsStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<RoundSummaryStateParameters, MatchTwoDaubsState> _createMatchTwoDaubsStateFunc;

        public MatchTwoDaubsStateFactory(
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<RoundSummaryStateParameters, MatchTwoDaubsState> createMatchTwoDaubsStateFunc)
        {
            _rewardsFacade = rewardsFacade;
            _createMatchTwoDaubsStateFunc = createMatchTwoDaubsStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Create is an iterator, so the claim happens only when the result is enumerated, and
            // each enumeration calls ClaimModRewards again.
            var rewards = _rewardsFacade.ClaimModRewards(RewardEvent.MatchTwoDaubs);
            // With no rewards the sequence is empty, and this module adds no state to the summary.
            if (rewards.Count > 0)
            {
                var parameters = new RoundSummaryStateParameters(rewards);
                yield return _createMatchTwoDaubsStateFunc.Invoke(parameters);
            }
        }
    }
}
