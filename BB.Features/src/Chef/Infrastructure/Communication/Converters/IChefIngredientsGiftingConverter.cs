/*
 * Maps the friends-for-gifting-ingredient response to an array of FriendViewModel from the gift
 * center models.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.GiftCenter.Models;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
	internal interface IChefIngredientsGiftingConverter
	{
		FriendViewModel[] Convert(ChefGetFriendsForGiftingIngredientResponseDto response);
	}
}
