/*
 * Turns a collection of reward models into a read-only collection of completed item models.
 */
using System.Collections.Generic;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Albums.Common.CompletedItems.Providers
{
    public interface ICompletedItemsProvider
    {
        IReadOnlyCollection<CompletedItemModelBase> GetCompletedItems(IReadOnlyCollection<RewardModel> rewards);
    }
}
