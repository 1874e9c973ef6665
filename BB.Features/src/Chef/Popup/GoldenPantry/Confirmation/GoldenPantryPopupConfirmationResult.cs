/*
 * Outcomes returned inside the results of the golden pantry popups opener.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal enum GoldenPantryPopupConfirmationResult
    {
        ChangePicks,
        Confirmed,
        PantryPassExpired,
        Canceled,
    }
}
