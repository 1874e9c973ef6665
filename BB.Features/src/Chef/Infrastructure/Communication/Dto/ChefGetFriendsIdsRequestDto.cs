/*
 * Friend id lookup request with a search string and an ingredient id.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetFriendsIdsRequestDto : ChefRequestDtoBase
    {
        public string search;
        public int ingredientId;
    }
}
