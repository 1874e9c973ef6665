/*
 * Decides whether a round summary includes the Balloons rewards state, yielding at most one state
 * per enumeration.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Balloons.Common;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Balloons.RoundSummary
{
    internal class BalloonsStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly System.Func<BalloonsRoundRewardsState.Parameters, BalloonsRoundRewardsState> _createRoundSummaryStateFunc;
        private readonly IBalloonsInfoProvider _infoProvider;

        public BalloonsStatesFactory(IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            System.Func<BalloonsRoundRewardsState.Parameters, BalloonsRoundRewardsState> createRoundSummaryStateFunc,
            IBalloonsInfoProvider infoProvider)
        {
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _createRoundSummaryStateFunc = createRoundSummaryStateFunc;
            _infoProvider = infoProvider;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Both the claim and the GetAndClear call run before the check below, and only when
            // the sequence is enumerated, since Create is an iterator; they consume the pending
            // rewards even when no state is yielded.
            var rewardsToDispatch = _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.BalloonsCardsBuy);
            var roundRewards = _infoProvider.GetAndClearSummaryModel().RoundRewardViews;
            
            // Example: with the module active and two claimed rewards but an empty round reward
            // list, nothing is yielded.
            if (_infoProvider.IsActive && !rewardsToDispatch.IsNullOrEmpty() && !roundRewards.IsNullOrEmpty())
            {
                var parameters = new BalloonsRoundRewardsState.Parameters(roundRewards, rewardsToDispatch);

                // The state receives the display list and the dispatch list together through
                // Parameters.
                yield return _createRoundSummaryStateFunc.Invoke(parameters);
            }
        }
    }
}
