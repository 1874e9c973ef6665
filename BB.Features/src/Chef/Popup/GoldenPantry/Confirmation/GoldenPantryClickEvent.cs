/*
 * Click events that the golden pantry confirmation popups pass through ChangePicksClicked and
 * ConfirmedClicked.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal enum GoldenPantryClickEvent
    {
        Confirmed,
        PickLaterLastQuestion,
        PickNowLastQuestion,
        PickMoreLater,
        PickMoreNow,
        ChangePicks,
        PickNow,
        PickLater,
    }
}
