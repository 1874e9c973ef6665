/*
 * Declares the view surface of a dish description. It has synchronous and Task-returning show and
 * hide pairs, and setters for the name, dish type, special-dish reward style and featured badge.
 */
using System.Threading.Tasks;
using BB.Features.StyleUi.Common.Models;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    internal interface IChefDishDescriptionComponent
    {
        void Hide();
        void Show();

        Task ShowAsync();
        Task HideAsync();

        void UpdateSpecialDish(StyleUiModel rewardStyleUiModel);
        void UpdateDishType(DishModel dish);
        /// <summary>
        /// The cooked checkmark is reached in two ways: an animated change here, or setting the
        /// checked state directly below.
        /// </summary>
        void AnimateDishCookedCheckmark();
        void SetDishCookedCheckmark(bool isChecked);
        void UpdateName(string name);
        void UpdateFeaturedBadge(bool isFeatured);
    }
}
