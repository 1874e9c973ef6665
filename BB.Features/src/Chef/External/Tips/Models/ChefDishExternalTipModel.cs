/*
 * Tip model for a dish that adds the dish tip type and the dish data to the shared chef, duration
 * and tier fields.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefDishExternalTipModel : ChefExternalTipModel
	{
		public readonly ChefDishTipType Type;
		public readonly ChefTipDishModel Dish;
		
		public ChefDishExternalTipModel(ChefDishTipType type, int chefId, int showDurationMs, ChefTipDishModel dish, int tierId) 
			: base(chefId, showDurationMs, tierId)
		{
			Type = type;
			Dish = dish;
		}
	}
}
