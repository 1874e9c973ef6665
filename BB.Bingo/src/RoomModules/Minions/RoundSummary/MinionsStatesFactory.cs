/*
 * Supplies the round summary states for the minions module. It yields one creature round rewards
 * state when the minions info provider has a summary model, and none otherwise. The state's
 * parameters pair the model's round rewards, which are displayed, with the rewards that
 * ClaimModRewards returns for the CreatureRoundCredits event.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Features.Models.Rewards;


namespace BB.Bingo.RoomModules.Minions.RoundSummary
{
    internal class MinionsStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IMinionsInfoProvider                                     _minionsInfoProvider;
        private readonly IRoundSummaryRewardsFacade                               _rewardsFacade;
        private readonly Func<MinionsCreatureRoundRewardsState.Parameters, MinionsCreatureRoundRewardsState> _createCreatureRoundCreditsStateFunc;

        public MinionsStatesFactory(            
            IMinionsInfoProvider                          minionsInfoProvider,            
            IRoundSummaryRewardsFacade                    rewardsFacade, 
            Func<MinionsCreatureRoundRewardsState.Parameters, MinionsCreatureRoundRewardsState> createCreatureRoundCreditsStateFunc)
        {
            _minionsInfoProvider           = minionsInfoProvider;
            _rewardsFacade                 = rewardsFacade;
            _createCreatureRoundCreditsStateFunc = createCreatureRoundCreditsStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // With no summary model the sequence is empty, so no minions state is added.
            if (_minionsInfoProvider.SummaryModel == null) 
                yield break;

            // Because Create is an iterator, ClaimModRewards runs only when the sequence is
            // enumerated, and again on each new enumeration.
            yield return _createCreatureRoundCreditsStateFunc.Invoke(new MinionsCreatureRoundRewardsState.Parameters(
                _minionsInfoProvider.SummaryModel.RoundRewards,
                _rewardsFacade.ClaimModRewards(RewardEvent.CreatureRoundCredits)));
        }
    }
}
