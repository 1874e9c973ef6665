/*
 * Creates the bingo places summary state from the claimed rank rewards, treating each reward's
 * Amount as a place number. Rewards with a place up to the configured top count become top places
 * and the rest become other places. Each list is capped by its own configured count. Because
 * Create is an iterator, the rewards are claimed only when its result is enumerated, and no state
 * is produced when nothing is claimed.
 */
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;
using System.Linq;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.BingoPlacesState
{
    internal class Bingo90PlacesStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<Bingo90PlacesState.Parameters, Bingo90PlacesState> _createBingoPlacesStateFunc;
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly int _bingoTopPlacesCount;
        private readonly int _bingoOtherPlacesCount;

        public Bingo90PlacesStateFactory(
            Func<Bingo90PlacesState.Parameters, Bingo90PlacesState> createBingoPlacesStateFunc,
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            IBingo90InfoProvider bingo90InfoProvider)
        {
            _createBingoPlacesStateFunc = createBingoPlacesStateFunc;
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _bingoTopPlacesCount = bingo90InfoProvider.Config.BingoTopPlacesCount;
            _bingoOtherPlacesCount = bingo90InfoProvider.Config.BingoOtherPlacesCount;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var ranksRewards = _roundSummaryRewardsFacade.ClaimRanks();

            if (!ranksRewards.Any())
            {
                yield break;
            }
            
            // Example with top count 3, other count 2 and claimed amounts 5, 1, 1, 4, 7: top
            // places are [1], and other places take 5 and 4 in claim order, then sort to [4, 5].
            var topPlaces = GetBingoPlaces(
                ranksRewards,
                r => r.Amount <= _bingoTopPlacesCount,
                _bingoTopPlacesCount);

            var restPlaces = GetBingoPlaces(
                ranksRewards,
                r => r.Amount > _bingoTopPlacesCount,
                _bingoOtherPlacesCount);
            
            // The state's rewards come from context.RanksRewards, while the place lists come from
            // the claimed rewards.
            var bingoPlacesStateParameters = new Bingo90PlacesState.Parameters(
                context.RanksRewards,
                topPlaces,
                restPlaces);
            yield return _createBingoPlacesStateFunc.Invoke(bingoPlacesStateParameters);
        }

        private static int[] GetBingoPlaces(
            IEnumerable<RewardModel> rewards,
            Func<RewardModel, bool> rewardPredicate,
            int rewardsCount)
        {
            // Take runs before OrderBy, so the cap keeps the first distinct places in input order,
            // not the smallest ones; Amount is cast to int.
            return rewards.Where(rewardPredicate)
                .Select(reward => (int)reward.Amount)
                .Distinct()
                .Take(rewardsCount)
                .OrderBy(place => place)
                .ToArray();
        }
    }
}
