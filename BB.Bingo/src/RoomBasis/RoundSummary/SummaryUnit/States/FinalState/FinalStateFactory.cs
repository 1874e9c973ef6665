/*
 * Picks at most one final state from the context's reach-level info. It yields none when no
 * animation is needed, the credits state for a Points reward, the bingo-round state for a
 * BingoRound reward, and none for any other type.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState
{
    internal class FinalStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<BingoRoundRewardFinalState> _createBingoRoundFinalStateFunc;
        private readonly Func<CreditsRewardFinalState> _createCreditsRewardFinalStateFunc;
        public FinalStateFactory(Func<BingoRoundRewardFinalState> createBingoRoundFinalStateFunc,
            Func<CreditsRewardFinalState> createCreditsRewardFinalStateFunc)
        {
            _createBingoRoundFinalStateFunc = createBingoRoundFinalStateFunc;
            _createCreditsRewardFinalStateFunc = createCreditsRewardFinalStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!context.ReachLevelInfo.NeedShowAnimation)
                yield break;

            RewardType reachLevelRewardType = context.ReachLevelInfo.Reward.Type;
            // Reward types other than Points and BingoRound match no case, so the sequence ends
            // empty.
            switch (reachLevelRewardType)
            {
                case RewardType.Points:
                    yield return _createCreditsRewardFinalStateFunc();
                    break;
                case RewardType.BingoRound:
                    yield return _createBingoRoundFinalStateFunc();
                    break;
            }
            
        }
    }
}
