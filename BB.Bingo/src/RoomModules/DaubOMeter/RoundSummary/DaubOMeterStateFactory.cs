/*
 * Decides whether the round summary gets a DaubOMeter state. It claims the DaubOMeter rewards and
 * yields one state built from them, or yields nothing when there are no rewards and the meter's
 * progress did not change. The state itself comes from the injected creation function.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.DaubOMeter.RoundSummary
{
    internal class DaubOMeterStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IDaubOMeterInfoProvider _daubOMeterModuleInfoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade; 
        private readonly Func<RoundSummaryStateParameters, DaubOMeterState> _createDaubOMeterStateFunc;

        public DaubOMeterStateFactory(IDaubOMeterInfoProvider daubOMeterModuleInfoProvider,
            IRoundSummaryRewardsFacade rewardsFacade, Func<RoundSummaryStateParameters, DaubOMeterState> createDaubOMeterStateFunc)
        {
            _daubOMeterModuleInfoProvider = daubOMeterModuleInfoProvider;
            _rewardsFacade = rewardsFacade;
            _createDaubOMeterStateFunc = createDaubOMeterStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Because this method is an iterator, its body runs only when the result is
            // enumerated, and each enumeration claims the rewards again.
            var rewards = _rewardsFacade.ClaimModRewards(RewardEvent.DaubOMeter);
            if (rewards.Count <= 0 && !_daubOMeterModuleInfoProvider.ProgressUpdated)
            {
                yield break;
            }

            var parameters = new RoundSummaryStateParameters(rewards);
            yield return _createDaubOMeterStateFunc(parameters);
        }
    }
}
