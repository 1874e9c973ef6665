/*
 * Read-only data for one ingredient row, set once in the constructor and read by the row's
 * components. It holds the ingredient, its image path, gifting flags and expirations, the dishes
 * table model, the gifting limitation texts and the tier id.
 */
using System;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoPopupItemViewModel
	{
		public readonly IngredientModel IngredientModel;
		public readonly string ImagePath;
		public readonly bool SupportGifting;
		public readonly bool SupportSendingGiftsExclusively;
		public readonly DateTime GiftExpiration;
		public readonly bool IsRequestButtonFacebookBadgeHidden;
		public readonly DateTime RequestExpiration;
		public readonly ChefIngredientInfoPopupDishesTableModel DishesTableModel;
		public readonly GiftingLimitationsModel GiftingLimitations;
		public readonly int TierId;
		
		/// <summary>
		/// Either flag enables sending, so a sending-only item still counts as gifting; the request
		/// button checks SupportGifting alone.
		/// </summary>
		public bool SupportSendingGifts => SupportGifting || SupportSendingGiftsExclusively;

		public ChefIngredientInfoPopupItemViewModel(
			IngredientModel ingredientModel,
			string imagePath,
			bool supportGifting,
			bool supportSendingGiftsExclusively,
			DateTime giftExpiration,
			bool isRequestButtonFacebookBadgeHidden,
			DateTime requestExpiration,
			ChefIngredientInfoPopupDishesTableModel dishesTableModel,
			GiftingLimitationsModel giftingLimitations,
			int tierId)
		{
			IngredientModel = ingredientModel;
			ImagePath = imagePath;
			SupportGifting = supportGifting;
			SupportSendingGiftsExclusively = supportSendingGiftsExclusively;
			GiftExpiration = giftExpiration;
			IsRequestButtonFacebookBadgeHidden = isRequestButtonFacebookBadgeHidden;
			RequestExpiration = requestExpiration;
			DishesTableModel = dishesTableModel;
			GiftingLimitations = giftingLimitations;
			TierId = tierId;
		}
	}
}
