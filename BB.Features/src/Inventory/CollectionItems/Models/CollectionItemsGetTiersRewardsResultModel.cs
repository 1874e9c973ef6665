/*
 * Wraps the array of per-tier reward models returned when tier rewards are fetched.
 */
using BB.Features.Infra;

namespace BB.Features.Inventory.CollectionItems.Models
{
	public class CollectionItemsGetTiersRewardsResultModel
	{
        public readonly CollectionItemsTierRewardsModel[] TiersRewards;

        public CollectionItemsGetTiersRewardsResultModel(CollectionItemsTierRewardsModel[] tiersRewards)
		{
            TiersRewards = tiersRewards;
        }
	}
}
