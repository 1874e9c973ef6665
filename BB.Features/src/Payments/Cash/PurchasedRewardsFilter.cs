/*
 * Keeps only rewards that are neither album rewards nor contain an album sticker, returning them
 * as a new array in input order.
 */
using BB.Features.Composition.Infra;
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Payments.Cash
{
    public class PurchasedRewardsFilter : IPurchasedRewardsFilter
    {
        public RewardModel[] GetOnlyPurchasedRewards(IReadOnlyCollection<RewardModel> rewards)
        {
            return rewards
                .Where(x => !x.IsAlbumReward() && !x.ContainsAlbumSticker())
                .ToArray();
        }
    }
}
