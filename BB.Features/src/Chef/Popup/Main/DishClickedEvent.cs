/*
 * The dish that was clicked and how it was opened. ChefMainAndKitchenPageController forwards it as
 * DishChangeRequested, and the source defaults to RoomTip.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Main
{
    internal class DishClickedEvent : IEvent
    {
        public readonly DishModel Dish;
        public readonly ChefDishOpenSource Source;

        public DishClickedEvent(DishModel dish, ChefDishOpenSource source = ChefDishOpenSource.RoomTip)
        {
            Dish = dish;
            Source = source;
        }
    }
}
