/*
 * Chooses the message shown when a gift is locked for a friend: ChefIngredient rewards put the
 * friend's FullName into a fixed sentence, and any other reward type gets one generic text.
 */
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter
{
	internal class SendGiftTextProvider : ISendGiftTextProvider
	{
		private const string ChefIngredientRestrictionFormat = "{0} hasn’t reached the category to unlock this ingredient";
		private const string DefaultRestriction = "Locked for this player";
		public string GetRestrictionDescription(FriendViewModel model, RewardType rewardType)
		{
			if (rewardType == RewardType.ChefIngredient) {
				return string.Format(format: "{0} hasn’t reached the category to unlock this ingredient", arg0: model.FullName);
			}
			return "Locked for this player";
		}
	}
}
