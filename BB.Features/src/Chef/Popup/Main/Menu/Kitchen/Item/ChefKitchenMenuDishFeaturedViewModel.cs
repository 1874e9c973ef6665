/*
 * Adds nothing to ChefMenuDishViewModel; its type alone makes the kitchen menu binding use the
 * featured dish view.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Menu.Item;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen.Item
{
    internal class ChefKitchenMenuDishFeaturedViewModel : ChefMenuDishViewModel
    {
        /// <inheritdoc />
        public ChefKitchenMenuDishFeaturedViewModel(DishModel dish
            , int index) :
            base(dish, index)
        { }
    }
}
