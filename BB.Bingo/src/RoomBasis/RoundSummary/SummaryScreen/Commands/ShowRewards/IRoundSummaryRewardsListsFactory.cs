/*
 * Builds a read-only collection of reward list views from reward models and creates a single
 * reward explosion view.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards
{
    internal interface IRoundSummaryRewardsListsFactory
    {
        IReadOnlyCollection<IRoundSummaryRewardsListView> CreateRewardsLists(IReadOnlyCollection<RewardModel> rewards);
        IRoundSummaryRewardExplosionView CreateRewardExplosionView();
    }
}
