/*
 * Supplies the round-summary states for the Lightning mini-game. It yields none when the module or
 * its mini-game is inactive, and otherwise one LightningWinState. The win state's parameters come
 * from the mini-game's total rewards, reduced to one model per reward type in type order, with the
 * amounts summed per type. The rewards claimed for the Lightning mini-game event and the Lightning
 * config are added to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Features.Models.Rewards;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary
{
    internal class LightningStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly ILightningInfoProvider _lightningInfoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<LightningWinState.Parameters, LightningWinState> _winStateFactory;

        [UsedImplicitly]
        public LightningStatesFactory(
            ILightningInfoProvider lightningInfoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<LightningWinState.Parameters, LightningWinState> winStateFactory)
        {
            _lightningInfoProvider = lightningInfoProvider;
            _winStateFactory = winStateFactory;
            _rewardsFacade = rewardsFacade;
        }

        /// <summary>
        /// As an iterator this runs lazily: the activity checks and the reward claim in
        /// GetWinStateParameters happen only when the result is enumerated.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_lightningInfoProvider.IsActive || !_lightningInfoProvider.IsMinigameActive)
            {
                yield break;
            }

            yield return _winStateFactory(GetWinStateParameters());
        }
        
        private LightningWinState.Parameters GetWinStateParameters()
        {
            var lightningMiniGameRewards = _lightningInfoProvider.MiniGameModel.TotalRewards;
            // Amounts are summed per type. For example, two Credits entries of 100 and 50 give
            // Credits = 150.
            var rewardsAmount = lightningMiniGameRewards
                .GroupBy(x => x.Type)
                .ToDictionary(k => k.Key, v => v.Sum(x => x.Amount));
            
            // One model is kept per type. LightningWinState later writes the summed amount from
            // the dictionary back into that model for Credits and Powerups.
            var distinctRewards = lightningMiniGameRewards
                .DistinctBy(r => r.Type)
                .OrderBy(r => r.Type)
                .ToList();
            
            var parameters = new LightningWinState.Parameters(
                _rewardsFacade.ClaimModRewards(RewardEvent.LightningMiniGame),
                distinctRewards,
                _lightningInfoProvider.Config,
                rewardsAmount);

            return parameters;
        }
    }
}
