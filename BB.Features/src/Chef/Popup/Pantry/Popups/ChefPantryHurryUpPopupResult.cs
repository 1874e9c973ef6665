/*
 * Choices the pantry hurry-up popup returns; ClosePopup is the zero default.
 */
namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal enum ChefPantryHurryUpPopupResult
    {
        ClosePopup,
        NavigateToGoldenPantry
    }
}
