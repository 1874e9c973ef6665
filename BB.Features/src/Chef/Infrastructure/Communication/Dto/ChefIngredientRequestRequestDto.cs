/*
 * Request that refers to an ingredient request by its id. It extends the authenticated base
 * directly, so it has no restaurantId.
 */
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefIngredientRequestRequestDto : AuthenticatedRequestBase
    {
        public string requestId;
    }
}
