/*
 * Request body for the rewards call: city id and place, on top of the authenticated base fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Inventory.CollectionItems.Communication.Dto
{
    public class CollectionItemsGetRewardsRequestDto :  AuthenticatedRequestBase
    {
        public int cityId;
        public string place;
    }
}
