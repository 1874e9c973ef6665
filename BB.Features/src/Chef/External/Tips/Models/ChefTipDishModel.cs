/*
 * Immutable data for the dish shown in a dish tip, covering its id, name, reward, cooked and
 * featured flags and a raw state string. It also holds a promo part with percent, original reward,
 * end time and rule id, a special part with end time and banner style, and the missing
 * ingredients. All fields are readonly and set only in the constructors.
 */
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefTipDishModel
	{
		public readonly int Id;
		public readonly string Name;
		public readonly int Reward;
		public readonly bool WasCooked;
		public readonly bool IsFeatured;
		public readonly string State;
		
		/// <summary>
		/// Promo, special and the missing ingredients array are stored as passed, with no null
		/// checks.
		/// </summary>
		public readonly ChefTipDishPromoModel Promo;
		public readonly ChefTipSpecialDishModel Special;
		public readonly ChefTipMissingIngredientModel[] MissingIngredients;
		
		public ChefTipDishModel(int id, string name, int reward, bool wasCooked, bool isFeatured, string state, ChefTipDishPromoModel promo, ChefTipSpecialDishModel special, ChefTipMissingIngredientModel[] missingIngredients)
		{
			Id = id;
			Name = name;
			Reward = reward;
			WasCooked = wasCooked;
			IsFeatured = isFeatured;
			State = state;			
			Promo = promo;
			Special = special;
			MissingIngredients = missingIngredients;
		}
	}

	public class ChefTipDishPromoModel
	{
		public readonly int Percent;
		public readonly int OriginalReward;
		public readonly long EndTime;
		public readonly int RuleId;

		public ChefTipDishPromoModel(int percent, int originalReward, long endTime, int ruleId)
		{
			Percent = percent;
			OriginalReward = originalReward;
			EndTime = endTime;
			RuleId = ruleId;
		}
	}
	
	public class ChefTipSpecialDishModel
	{
		public readonly long EndTime;
		public readonly StyleUiModel DishBanner;

		public ChefTipSpecialDishModel(long endTime, StyleUiModel dishBanner)
		{
			EndTime = endTime;
			DishBanner = dishBanner;
		}
	}
}
