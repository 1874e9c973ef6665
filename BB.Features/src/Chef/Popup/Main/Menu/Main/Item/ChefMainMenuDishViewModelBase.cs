/*
 * Base view model for main-menu dish cards. It adds the kitchen ingredient view models and an
 * optional missing-ingredient indicator, and it derives whether the dish badge should animate from
 * the cook state.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefMainMenuDishViewModelBase : ChefMenuDishViewModel
	{
		public readonly ChefIngredientKitchenViewModel[] Ingredients;
		public readonly ChefMainMenuDishMissingIngredientViewModel MissingIngredientIndicator;
		
		protected ChefMainMenuDishViewModelBase(DishModel dish, ChefIngredientKitchenViewModel[] ingredients,
			ChefMainMenuDishMissingIngredientViewModel missingIngredientIndicator, int index) : base(dish, index)
		{
			Ingredients = ingredients;
			MissingIngredientIndicator = missingIngredientIndicator;
		}

		public bool HasMissingIngredientIndicator
		{
			// A null indicator means no missing-ingredient indication is shown for the dish.
			get { return MissingIngredientIndicator != null; }
		}

		public bool HasAnimatedBadge
		{
			get
			{
				// This is true for ReadyToCookFirstTime, or for ReadyToCook when the dish was
				// never cooked. For example, ReadyToCook with WasCooked true gives false.
				return Dish.CookState == CookStateType.ReadyToCookFirstTime ||
				       (Dish.CookState == CookStateType.ReadyToCook && !Dish.WasCooked);
			}
		}
	}
}
