/*
 * View model for secret dishes, identical to the base. Its only role is to give a distinct type
 * that the generic dish view can be bound to.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefMainMenuDishSecretViewModel : ChefMainMenuDishViewModelBase
	{
		public ChefMainMenuDishSecretViewModel(DishModel dish, ChefIngredientKitchenViewModel[] ingredients,
			ChefMainMenuDishMissingIngredientViewModel missingIngredientIndicator, int index)
				: base(dish, ingredients, missingIngredientIndicator, index)
		{
		}
	}
}
