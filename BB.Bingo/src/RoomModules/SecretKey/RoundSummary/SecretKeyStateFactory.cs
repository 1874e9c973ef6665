/*
 * Builds the round summary states for the secret key modifier. It claims the mod rewards for
 * RewardEvent.RoundClaimWordPuzzle and yields one SecretKeyState carrying them, or nothing when
 * the claim returns no rewards.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Commands;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    class SecretKeyStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<RoundSummaryStateParameters, SecretKeyState> _createSecretKeyStateFunc;

        public SecretKeyStateFactory(IRoundSummaryRewardsFacade rewardsFacade,
                                     Func<RoundSummaryStateParameters, SecretKeyState> createSecretKeyStateFunc)
        {
            _rewardsFacade = rewardsFacade;
            _createSecretKeyStateFunc = createSecretKeyStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Create is an iterator, so this claim runs only when the returned sequence is first
            // enumerated, not when Create is called.
            var rewards = _rewardsFacade.ClaimModRewards(RewardEvent.RoundClaimWordPuzzle);
            if (rewards.Count > 0)
            {
                var parameters = new RoundSummaryStateParameters(rewards);
                yield return _createSecretKeyStateFunc(parameters);
            }
        }
    }
}
