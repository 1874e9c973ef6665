/*
 * Builds the LightsOn round-summary state when the round produced modifier rewards. Create claims
 * the round's mod rewards from the facade. If there are any, it pairs them with the info
 * provider's summary reward list and yields one state through the injected Func; otherwise it
 * yields nothing.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.LightsOn.Common;
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.LightsOn.RoundSummary
{
    internal class LightsOnStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade          _rewardsFacade;
        private readonly Func<LightsOnStateParameters, LightsOnState> _createLightsOnStateFunc;
        private readonly ILightsOnInfoProvider               _lightsOnInfoProvider;

        public LightsOnStateFactory(IRoundSummaryRewardsFacade     rewardsFacade,
                                    Func<LightsOnStateParameters, LightsOnState> createLightsOnStateFunc,
                                    ILightsOnInfoProvider          lightsOnInfoProvider)
        {
            _rewardsFacade         = rewardsFacade;
            _createLightsOnStateFunc = createLightsOnStateFunc;
            _lightsOnInfoProvider  = lightsOnInfoProvider;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Create is an iterator, so the claim runs only when the result is enumerated, and
            // again on each new enumeration.
            var accruedRewards = _rewardsFacade.ClaimModRewards(RewardEvent.Round);
            if (accruedRewards.Count > 0)
            {
                var parameters = new LightsOnStateParameters(accruedRewards, _lightsOnInfoProvider.LightsOnReward.SummaryRewards);
                yield return _createLightsOnStateFunc(parameters);
            }
        }
    }

    /// <summary>
    /// The base class receives the claimed rewards, while SummaryRewards is the separate list that
    /// LightsOnState actually animates.
    /// </summary>
    public class LightsOnStateParameters : RoundSummaryStateParameters
    {
        public readonly IReadOnlyList<RewardModel> SummaryRewards;

        public LightsOnStateParameters(IReadOnlyCollection<RewardModel> rewards, IReadOnlyList<RewardModel> summaryRewards) : base(
            rewards)
        {
            SummaryRewards = summaryRewards;
        }
    }
}
