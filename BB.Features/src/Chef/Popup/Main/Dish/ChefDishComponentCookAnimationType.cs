/*
 * Five cook animation variants for a dish component, ranging from regular to special.
 */
namespace BB.Features.Chef.Popup.Main.Dish
{
    internal enum ChefDishComponentCookAnimationType
    {
        Regular,
        Featured,
        Secret,
        Donation,
        Special
    }
}
