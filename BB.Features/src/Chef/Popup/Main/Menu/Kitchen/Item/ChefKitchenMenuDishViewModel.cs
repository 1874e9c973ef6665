/*
 * Adds nothing to ChefMenuDishViewModel; its type alone makes the kitchen menu binding create
 * views from the plain dish path.
 */
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Menu.Item;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen.Item
{
    internal class ChefKitchenMenuDishViewModel : ChefMenuDishViewModel
    {
        /// <inheritdoc />
        public ChefKitchenMenuDishViewModel(DishModel dish
            , int index) :
            base(dish, index)
        { }
    }
}
