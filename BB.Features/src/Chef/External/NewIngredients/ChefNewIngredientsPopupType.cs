/*
 * Popup variants for new ingredients. Unknown is 0 and therefore the default value.
 */
namespace BB.Features.Chef.External.NewIngredients {
	public enum ChefNewIngredientsPopupType {
		Unknown,
		NotFromChest,
		FromChest,
		FromChestWithShuffle
	}
}
