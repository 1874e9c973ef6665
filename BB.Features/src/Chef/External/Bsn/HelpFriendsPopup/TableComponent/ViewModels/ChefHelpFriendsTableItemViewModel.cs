/*
 * Immutable data for one help-request row. It holds the request id that also keys the shared
 * ingredient image cache, the expiry time the row's countdown runs to, the gifting state that
 * decides whether help can be sent, and the friend, avatar and ingredient data the row shows.
 */
using System;
using BB.Features.GiftCenter.Models;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels
{
	internal class ChefHelpFriendsTableItemViewModel
	{
		public readonly string RequestId;
		public readonly int ChefId;
		public readonly DateTime DateExpiration;
		public readonly GiftingStateType GiftingStateType;
		public readonly string TooltipMessage;
		public readonly FriendsCenterUserModel User;
		public readonly UserAvatarViewModel UserAvatarViewModel;
		public readonly ChefHelpFriendsIngredientViewModel Ingredient;

		public ChefHelpFriendsTableItemViewModel
		(
			string requestId,
			int restaurantId,
			DateTime dateExpiration,
			GiftingStateType giftingStateType,
			string tooltipMessage,
			FriendsCenterUserModel user,
			ChefHelpFriendsIngredientViewModel ingredient,
			UserAvatarViewModel userAvatarViewModel
		)
		{
			RequestId = requestId;
			// ChefId takes its value from the restaurantId argument.
			ChefId = restaurantId;
			DateExpiration = dateExpiration;
			GiftingStateType = giftingStateType;
			TooltipMessage = tooltipMessage;
			User = user;
			Ingredient = ingredient;
			UserAvatarViewModel = userAvatarViewModel;
		}
	}
}
