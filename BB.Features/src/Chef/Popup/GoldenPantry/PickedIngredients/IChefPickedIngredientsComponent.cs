/*
 * Picked ingredients panel. It exposes a basket placeholder, shows a pantry pass's total picks and
 * the current picked amount, and shows or hides the checkout button asynchronously.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients
{
    using System;
    using System.Threading.Tasks;
    using Monosyne.Scene.V3;

    internal interface IChefPickedIngredientsComponent
    {
        event Action CheckoutButtonClicked;

        ContainerNode BasketPlaceholder { get; }

        void SetupPantryPassPicksTotal(int amount);

        void UpdatePickedAmount(int amount);

        Task ShowCheckoutButtonAsync();

        Task HideCheckoutButtonAsync();
    }
}
