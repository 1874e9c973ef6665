/*
 * Creates dynamic view components inside a given container node.
 */
#nullable enable

using BB.Assets.Components;
using Monosyne.Scene.V3;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;

namespace BB.Features.Chef.Popup.Common.Menu
{
	internal interface IDishIngredientComponentFactory
	{
		/// <summary>
		/// One kind holds a main menu dish's ingredient views, and the other holds missing
		/// ingredient views.
		/// </summary>
		IDynamicViewComponent<IChefMainMenuDishIngredientView> CreateDishIngredientDynamicComponent(ContainerNode container);
		IDynamicViewComponent<IChefMenuDishMissingIngredientView> CreateMissingIngredientDynamicComponent(ContainerNode container);
	}
}
