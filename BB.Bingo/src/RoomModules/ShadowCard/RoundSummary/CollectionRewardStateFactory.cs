/*
 * Chooses which round-summary state, if any, presents the collection rewards claimed for the
 * round. Because Create is an iterator, the rewards facade is called only when the caller starts
 * enumerating. If no rewards come back, nothing is yielded. Otherwise exactly one state is
 * yielded: a puzzle state when the city's collection type is Puzzle, or a collection-card state
 * that also carries the current city tier. The two delegates build those states, so this class
 * does not construct them itself.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ShadowCard.RoundSummary
{
    internal class CollectionRewardStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IBingoSession _bingoSession;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<CollectionRewardState.Parameters, CollectionRewardState> _createCollectionRewardStateFunc;
        private readonly Func<RoundSummaryStateParameters, PuzzleRewardState> _createPuzzleRewardStateFunc;

        public CollectionRewardStateFactory(IBingoSession bingoSession,
                                            IRoundSummaryRewardsFacade rewardsFacade,
                                            Func<CollectionRewardState.Parameters, CollectionRewardState> createCollectionRewardStateFunc,
                                            Func<RoundSummaryStateParameters, PuzzleRewardState> createPuzzleRewardStateFunc)
        {
            _bingoSession = bingoSession;
            _rewardsFacade = rewardsFacade;
            _createCollectionRewardStateFunc = createCollectionRewardStateFunc;
            _createPuzzleRewardStateFunc = createPuzzleRewardStateFunc;
        }

        /// <summary>
        /// Yields zero or one state. The claim call runs lazily on the first MoveNext, so
        /// enumerating the result twice calls ClaimCollectionsRewards twice.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var rewards = _rewardsFacade.ClaimCollectionsRewards();
            if (rewards.Count > 0)
            {
                if (context.CityInfo.CollectionType == Features.City.Models.CollectionType.Puzzle)
                {
                    var parameters = new RoundSummaryStateParameters(rewards);
                    yield return _createPuzzleRewardStateFunc(parameters);
                }
                else
                {
                    // The current tier's Number is cast directly to the CityTier enum; for
                    // example, tier Number 2 becomes the CityTier whose value is 2.
                    var cityTier = (Features.City.Models.CityTier)_bingoSession.TiersInfo.GetCurrentTier().Number;
                    var parameters = new CollectionRewardState.Parameters(rewards, cityTier);
                    yield return _createCollectionRewardStateFunc(parameters);
                }
            }
        }
    }
}
