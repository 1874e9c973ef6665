/*
 * Turns the server's list of friends who can receive gifted ingredients into friend view models,
 * one model per DTO and in the same order. Only the fields that gifting uses are filled in from
 * the DTO.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
    internal class ChefIngredientsGiftingConverter : IChefIngredientsGiftingConverter
    {
        #region IChefIngredientsGiftingConverter
        
        public FriendViewModel[] Convert(ChefGetFriendsForGiftingIngredientResponseDto response)
        {
            return response.friends.SelectArray(CreateFriend);
        }

        private static FriendViewModel CreateFriend(ChefIngredientGiftingFriendDto friendDto)
        {
            // Only id, names, online flag, avatar, gifting state and tooltip come from the DTO.
            // The other constructor arguments are fixed nulls, zeros and false. The gifting state
            // is a numeric cast from the server integer.
            return new FriendViewModel(friendDto.userId, null, friendDto.firstName, friendDto.lastName, null, friendDto.isOnline, 0, false, 0, 0,
                null, UserAvatarConverter.ToModel(friendDto.avatar), (GiftingStateType) friendDto.giftingState, null)
            {
                RestrictionDescription = friendDto.tooltipMessage
            };
        }

        #endregion
    }
}
