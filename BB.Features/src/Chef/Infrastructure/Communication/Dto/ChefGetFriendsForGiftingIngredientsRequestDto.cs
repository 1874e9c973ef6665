/*
 * Friend lookup for gifting one ingredient. The request sends an ingredient id and candidate
 * friend ids. The response returns one record per friend with first and last name, an online flag,
 * an integer gifting state, tooltip text and an avatar.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetFriendsForGiftingIngredientRequestDto : ChefRequestDtoBase
    {
        public int ingredientId;
        public string[] friendsIds;
    }
    
    internal class ChefGetFriendsForGiftingIngredientResponseDto : ChefFeaturedStatusResponseDtoBase
    {
        public ChefIngredientGiftingFriendDto[] friends;
    }

    internal class ChefIngredientGiftingFriendDto
    {
        public string userId;
        public string firstName;
        public string lastName;
        public bool isOnline;
        public int giftingState;
        public string tooltipMessage;
        public UserAvatarDto avatar;
    }
}
