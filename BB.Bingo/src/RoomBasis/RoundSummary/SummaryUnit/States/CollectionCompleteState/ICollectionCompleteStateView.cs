/*
 * Collection complete state view. It exposes the reward size and the city rewards placeholder
 * size, and takes a rewards table view. It shows a post card for a city id and tier, then the
 * rewards and a stamp, and hides them again, each step as an awaitable task.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.City.Models;
using BB.Features.Rewards.Views.RewardsTable;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.CollectionCompleteState
{
    internal interface ICollectionCompleteStateView : IRoundSummaryStateViewWithShare
    {
        Size RewardSize { get; }
        Size CityRewardsPlaceHolderSize { get; }
        Task ShowCollectionCompletePostCardAsync(int cityId, CityTier cityTier);
        Task ShowCollectionCompleteRewardsAsync();
        Task ShowCollectionCompleteStampAsync();
        Task HideCollectionCompleteAsync();

        void SetRewardsView(IRewardsTableView view);

    }
}
