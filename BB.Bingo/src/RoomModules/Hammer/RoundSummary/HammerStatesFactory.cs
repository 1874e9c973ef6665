/*
 * Decides which hammer round-summary states a round gets. Nothing is produced when the hammer mod
 * is inactive or has no minigame model. A ladder state is yielded only when HammerFinal or Winning
 * rewards can be claimed. When egg filling is on, an egg state follows; it gets empty parameters
 * if no HammerProgressBar rewards are claimed. Because Create is an iterator, rewards are claimed
 * only as the sequence is enumerated.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary
{
    internal class HammerStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly IHammerInfoProvider _hammerModuleInfoProvider;
        private readonly Func<RoundSummaryStateParameters, HammerLadderWinState> _createLadderWinStateFunc;
        private readonly Func<RoundSummaryStateParameters, HammerEggWinState> _createEggWinStateFunc;

        public HammerStatesFactory(IRoundSummaryRewardsFacade rewardsFacade,
            IHammerInfoProvider hammerModuleInfoProvider,
            Func<RoundSummaryStateParameters, HammerLadderWinState> createLadderWinStateFunc,
            Func<RoundSummaryStateParameters, HammerEggWinState> createEggWinStateFunc)
        {
            _rewardsFacade = rewardsFacade;
            _hammerModuleInfoProvider = hammerModuleInfoProvider;
            _createLadderWinStateFunc = createLadderWinStateFunc;
            _createEggWinStateFunc = createEggWinStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_hammerModuleInfoProvider.IsActive || _hammerModuleInfoProvider.MinigameModel == null)
            {
                yield break;
            }

            if (TryGetParameters(out var parameters, RewardEvent.HammerFinal, RewardEvent.Winning))
            {
                yield return _createLadderWinStateFunc(parameters);
            }

            // With egg filling off, the sequence ends after the optional ladder state.
            if (!_hammerModuleInfoProvider.EggFilling)
            {
                yield break;
            }

            if (TryGetParameters(out var eggParameters, RewardEvent.HammerProgressBar))
            {
                yield return _createEggWinStateFunc(eggParameters);
            }
            else
            {
                // The egg state is still shown without claimed rewards; it reads its rewards from
                // the progress bar model instead.
                yield return _createEggWinStateFunc(RoundSummaryStateParameters.Empty);
            }
        }

        /// <summary>
        /// Claims the rewards for the given events through the facade. parameters is null exactly
        /// when the claim returns no rewards.
        /// </summary>
        private bool TryGetParameters(out RoundSummaryStateParameters parameters, params RewardEvent[] rewardEvents)
        {
            var rewards = _rewardsFacade.ClaimModRewards(rewardEvents);
            var result = rewards.Count > 0;
            parameters = result ? new RoundSummaryStateParameters(rewards) : null;
            return result;
        }
    }
}
