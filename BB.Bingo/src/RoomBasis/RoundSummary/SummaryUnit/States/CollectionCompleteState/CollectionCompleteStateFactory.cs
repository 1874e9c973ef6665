/*
 * Builds the collection-complete state for the round summary. For cities that are not puzzle
 * cities, it claims the turn-in achievements and queues them on the context for dispatch, then
 * claims the turn-in rewards. Only when that claim returns at least one reward does it turn the
 * achievements into feedpost models, read the current tier and yield a state through the injected
 * delegate. Create is an iterator, so nothing is claimed until the sequence is enumerated, and
 * claiming runs again on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.City.Models;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.CollectionCompleteState
{
    /// <summary>
    /// Yields one CollectionCompleteState when the city is not a puzzle city (whose turn-in comes
    /// with its tier at the round end's next-tier step) and the turn-in rewards are not empty.
    /// </summary>
    internal class CollectionCompleteStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<CollectionCompleteState.Parameters, CollectionCompleteState> _createCollectionCompleteStateFunc;
        private readonly IBingoSession _bingoSession;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;

        public CollectionCompleteStateFactory(Func<CollectionCompleteState.Parameters, CollectionCompleteState> createCollectionCompleteStateFunc,
            IBingoSession bingoSession,
            IRoundSummaryRewardsFacade rewardsFacade)
        {
            _createCollectionCompleteStateFunc = createCollectionCompleteStateFunc;
            _bingoSession = bingoSession;
            _rewardsFacade = rewardsFacade;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (context.CityInfo.CollectionType != CollectionType.Puzzle)
            {
                // Achievements are claimed and dispatched even when no turn-in rewards follow and
                // no state is yielded.
                IReadOnlyList<RewardModel> bragRewards = _rewardsFacade.ClaimTurnInAchievements();
                context.AddRewardsToDispatch(bragRewards);

                var turnInRewards = _rewardsFacade.ClaimTurnInRewards().ToArray();
                if (turnInRewards.Length != 0)
                {
                    FeedpostModel[] feedpostModels = GetRewardFeedpostModels(bragRewards);
                    // The tier number from the session is cast straight to the CityTier enum.
                    var currentTier = (CityTier) _bingoSession.TiersInfo.GetCurrentTier().Number;
                    var parameters = new CollectionCompleteState.Parameters(
                        turnInRewards, feedpostModels,currentTier);
                    yield return _createCollectionCompleteStateFunc(parameters);
                }
            }
        }
        
        /// <summary>
        /// Makes one feedpost per brag reward, keeping the same order. No brag rewards give an
        /// empty array, so sharing then posts nothing.
        /// </summary>
        private static FeedpostModel[] GetRewardFeedpostModels(IReadOnlyList<RewardModel> bragRewards)
        {
            var result = new FeedpostModel[bragRewards.Count];
            for (int i = 0; i < result.Length; i++)
            {
                RewardModel reward = bragRewards[i];
                result[i] = CreateFeedpostModel(reward);
            }
            return result;
        }
        
        private static FeedpostModel CreateFeedpostModel(RewardModel reward)
        {
            // A reward with no options or no brag info falls back to a plain achievement post
            // keyed by its ItemId.
            if (reward.Options?.Brag == null)
            {
                return Feedpost.Achievement(reward.ItemId);
            }
            
            return Feedpost.FromBragInfo(reward.Options.Brag);
        }
    }
}
