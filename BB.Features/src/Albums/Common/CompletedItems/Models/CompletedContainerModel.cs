/*
 * Completed data for containers such as sets and albums, holding the container id and its reward.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Albums.Common.CompletedItems.Models
{
    public class CompletedContainerModel : CompletedItemModelBase
    {
        public int Id;
        public RewardModel Reward;
    }
}
