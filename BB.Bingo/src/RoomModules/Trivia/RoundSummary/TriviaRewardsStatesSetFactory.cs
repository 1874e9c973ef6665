/*
 * Builds the Trivia module's round-summary states as a lazy sequence of zero, one or two states.
 * If the module is inactive, nothing is yielded and nothing is claimed. When the mini-game model
 * reports won milestone rewards, the trivia-round mod rewards are claimed and shown either in a
 * container-styled state or in a plain TriviaState. Separately, milestone-unlocked container
 * rewards are claimed and, if any exist, get a TriviaState of their own. Because Create is an
 * iterator, each ClaimModRewards call runs only when enumeration reaches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary {
    internal class TriviaRewardsStatesSetFactory : IRoundSummaryStatesSetFactory {
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<TriviaState.Parameters, TriviaState> _createTriviaStateFunc;
        private readonly Func<TriviaRewardContainerState.Parameters, TriviaRewardContainerState> _createTriviaStyledStateFunc;
        private readonly ITriviaModuleInfoProvider _triviaModuleInfoProvider;
        
        public TriviaRewardsStatesSetFactory(IRoundSummaryRewardsFacade rewardsFacade,
                                             Func<TriviaState.Parameters, TriviaState> createTriviaStateFunc,
                                             Func<TriviaRewardContainerState.Parameters, TriviaRewardContainerState> createTriviaStyledStateFunc,
                                             ITriviaModuleInfoProvider triviaModuleInfoProvider) {
            _rewardsFacade = rewardsFacade;
            _createTriviaStateFunc = createTriviaStateFunc;
            _createTriviaStyledStateFunc = createTriviaStyledStateFunc;
            _triviaModuleInfoProvider = triviaModuleInfoProvider;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context) {
            // An inactive module ends the sequence at once, before any ClaimModRewards call.
            if (!_triviaModuleInfoProvider.IsActive) {   
                yield break;
            }

            // This is null when MiniGameModel is null.
            var wonMiniGameRewards = _triviaModuleInfoProvider.MiniGameModel?.WonMilestonesRewards;
            if (!wonMiniGameRewards.IsNullOrEmpty()) {
                var modRewards = _rewardsFacade.ClaimModRewards(RewardEvent.TriviaRound);
                // A single trivia-chest reward among the won rewards selects the styled container
                // state, which receives both the won rewards and the claimed mod rewards.
                // Otherwise the plain state receives only the claimed mod rewards.
                if (wonMiniGameRewards.Any(a => a.Type == RewardType.GamesFeatureTriviaChest)) {
                    yield return _createTriviaStyledStateFunc(new TriviaRewardContainerState.Parameters(wonMiniGameRewards, modRewards));
                }
                else {
                    yield return _createTriviaStateFunc(new TriviaState.Parameters(RewardEvent.TriviaRound, modRewards));
                }
            }

            // This claim runs whatever the branch above did, so one round can yield both a
            // trivia-round state and a milestone-container state.
            var triviaMilestonesContainerRewards = _rewardsFacade.ClaimModRewards(RewardEvent.TriviaGameMilestoneUnlockedContainer);
            if (triviaMilestonesContainerRewards.Count > 0) {
                var parameters = new TriviaState.Parameters(RewardEvent.TriviaGameMilestoneUnlockedContainer, triviaMilestonesContainerRewards);
                yield return _createTriviaStateFunc(parameters);
            }
        }
    }
}
