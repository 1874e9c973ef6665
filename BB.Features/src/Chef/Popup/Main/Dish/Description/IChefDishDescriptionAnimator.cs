/*
 * Declares a two-method contract for hiding and showing a dish description. Neither method takes
 * arguments or returns a Task, so callers get no completion signal. IChefDishDescriptionPresenter
 * extends this contract and adds an awaitable show next to these calls.
 */
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.Menu;
using BB.Features.Chef.Popup.Main.Menu.Kitchen;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Menu.Main.Item;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Main.SpecialDish;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    internal interface IChefDishDescriptionAnimator
    {
        void HideDescription();
        void ShowDescription();
    }
}
