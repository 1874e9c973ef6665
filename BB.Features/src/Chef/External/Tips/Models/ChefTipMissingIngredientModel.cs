/*
 * Immutable data for one ingredient a tipped dish lacks: its id, chef, missing amount, amount to
 * cook, rarity, tradable, featured and special flags, and a signature state string.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefTipMissingIngredientModel
	{
		public readonly int Id;
		public readonly int ChefId;
		public readonly int MissingAmount;
		public readonly int AmountToCook;
		public readonly RewardRarity Rarity;
		public readonly bool IsTradable;
		public readonly bool IsFeatured;
		public readonly string SignatureState;
		public readonly bool IsSpecial;
		
		/// <summary>
		/// Parameter order puts isSpecial before signatureState, unlike the field order, so callers
		/// must match the parameters.
		/// </summary>
		public ChefTipMissingIngredientModel(int id, int chefId, int missingAmount, int amountToCook, RewardRarity rarity, bool isTradable, bool isFeatured, bool isSpecial, string signatureState)
		{
			Id = id;
			ChefId = chefId;
			MissingAmount = missingAmount;
			AmountToCook = amountToCook;
			Rarity = rarity;
			IsTradable = isTradable;
			IsFeatured = isFeatured;
			SignatureState = signatureState;
			IsSpecial = isSpecial;
		}
	}
}
