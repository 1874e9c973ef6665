/*
 * View model for ordinary main-menu dishes, identical to the base. It exists so the generic dish
 * view has a concrete type to bind.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefMainMenuDishViewModel : ChefMainMenuDishViewModelBase
	{
		public ChefMainMenuDishViewModel(DishModel dish, ChefIngredientKitchenViewModel[] ingredients,
			ChefMainMenuDishMissingIngredientViewModel missingIngredientIndicator, int index)
				: base(dish, ingredients, missingIngredientIndicator, index)
		{
		}
	}
}
