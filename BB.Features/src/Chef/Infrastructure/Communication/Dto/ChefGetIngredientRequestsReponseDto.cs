/*
 * Ingredient requests list: a request limit, a tier id, gifting limitations, inbox timers, and one
 * entry per request. Each entry gives the user's identity and avatar, online flag, level, frame,
 * restaurant, ingredient, an expiration as a long, and a typed gifting state. As an
 * IDataEnumerator it yields the timers array as is.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefGetIngredientRequestsResponseDto : IDataEnumerator<InboxTimerDto>
    {
        public int requestsLimit;
        public int tierId;
        public ChefIngredientRequestDto[] requests;
        public GiftingLimitationsDto giftingLimitations;
        public InboxTimerDto[] timers;

        public IEnumerable<InboxTimerDto> Enumerate() => timers;
    }
    
    public class ChefIngredientRequestDto
    {
        public string requestId;
        public string userId;
        public string firstName;
        public string lastName;
        public UserAvatarDto avatar;
        public bool isOnline;
        public int level;
        public int frameId;
        public int restaurantId;
        public int ingredientId;
        public string ingredientName;
        public long dateExpiration;
        public GiftingStateType giftingState;
        public string tooltipMessage;
    }
}
