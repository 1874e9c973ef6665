/*
 * Decides whether the rank step belongs in a round summary and builds its parameters. Create
 * yields no state when any won reward is tournament bingo inflow points or when GetParameters
 * returns null; otherwise it yields one state from the injected constructor delegate.
 * GetParameters needs both claimed ranks and rank rewards. It adds a feedpost for sharing only
 * when some rank is a top-three place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Round.Common;

namespace BB.Bingo.RoomBasis.Ranks.RoundSummary
{
    internal class BingoRankStateFactory : IRoundSummaryStatesSetFactory,
        IRoundSummaryStateParametersFactory<BingoRankState.Parameters>
    {
        private readonly Func<BingoRankState.Parameters, BingoRankState> _createBingoRankStateFunc;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;

        public BingoRankStateFactory(
            Func<BingoRankState.Parameters, BingoRankState> createBingoRankStateFunc,
            IRoundSummaryRewardsFacade rewardsFacade)
        {
            _createBingoRankStateFunc = createBingoRankStateFunc;
            _rewardsFacade = rewardsFacade;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Any tournament inflow-points reward suppresses the rank step entirely.
            if (context.WonRewards.Any(r => r.IsPlayerTournamentBingoInflowPoints()))
            {
                yield break;
            }

            var parameters = GetParameters(context);
            if (parameters == null)
            {
                yield break;
            }

            yield return _createBingoRankStateFunc(parameters);
        }

        public BingoRankState.Parameters GetParameters(RoundSummaryContext context)
        {
            // ClaimRanks is called before the rank-reward count is checked, so it runs on every
            // GetParameters call, even those that return null.
            var ranks = _rewardsFacade.ClaimRanks();
            if (ranks.Count > 0 && context.RanksRewards.Count > 0)
            {
                // Example: claimed amounts 2 and 5 give top ranks {2}. Amounts 4 and 6 give none,
                // so the state shows the ranks without a share option.
                var topRanks = ranks
                    .Where(r => r.Amount <= 3)
                    .ToArray();

                if (topRanks.Length == 0)
                {
                    return new BingoRankState.Parameters(context.RanksRewards, ranks);
                }

                return new BingoRankState.Parameters(context.RanksRewards, ranks, CreateFeedpostModel(context.CityInfo.Id, topRanks));
            }

            return null;
        }

        private static FeedpostModel CreateFeedpostModel(int cityId, IReadOnlyCollection<RewardModel> topRanks)
        {
            // A brag option on any top rank takes precedence over the place numbers; the first one
            // found is used.
            var bragRewardModel = topRanks.FirstOrDefault(r => r.Options?.Brag != null); 
            if (bragRewardModel != null)
            {
                return Feedpost.FromBragInfo(bragRewardModel.Options.Brag);
            }
            
            var places = topRanks.Select(r => r.Amount).ToArray();
            // Several top ranks, such as places 1 and 3, produce a multi-rank post, while a single
            // one, such as place 2, produces a bingo post. Duplicate places are not removed, so
            // two entries for place 2 also count as several.
            return places.Length > 1 
                ? Feedpost.MultiRanks(cityId, places) 
                : Feedpost.Bingo(cityId, places.First());
        }
    }
}
