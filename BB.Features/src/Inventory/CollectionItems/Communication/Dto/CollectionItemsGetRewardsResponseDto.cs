/*
 * Response body of the rewards call: one entry per reward tier.
 */
namespace BB.Features.Inventory.CollectionItems.Communication.Dto
{
    public class CollectionItemsGetRewardsResponseDto
    {
        public CollectionItemsTierRewardsResponseDto[] tiersRewards;
    }
}
