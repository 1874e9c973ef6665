/*
 * Supplies round summary states for VIP XP: each Create call claims the pending VIP XP reward from
 * the rewards facade and returns one VipXpState built from it, or an empty set when the claim
 * returns null.
 */
namespace BB.Bingo.RoomModules.VipXp.RoundSummary
{
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
    using System;
    using System.Collections.Generic;
    using RoomBasis.RoundSummary.SummaryScreen.Common;
    using Room.Round.Common;

    internal class VipXpStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<RoundSummaryStateParameters, VipXpState> _createVipXpStateFunc;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;

        public VipXpStateFactory(Func<RoundSummaryStateParameters, VipXpState> createVipXpStateFunc,
            IRoundSummaryRewardsFacade rewardsFacade)
        {
            _createVipXpStateFunc = createVipXpStateFunc;
            _rewardsFacade = rewardsFacade;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var vipXpReward = _rewardsFacade.ClaimVipXpReward();

            if (vipXpReward != null)
            {
                // VipXpState's constructor takes the first reward from these parameters.
                var parameters = new RoundSummaryStateParameters(vipXpReward);
                
                return new[] {_createVipXpStateFunc(parameters)};
            }

            // An empty array rather than null, so callers can enumerate the result without a
            // check.
            return new RoundSummaryState[0];
        }
    }
}
