namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    /// <summary>
    /// The "wait a second" popup asked when leaving the golden pantry with picks left.
    /// </summary>
    internal interface IGoldenPantryWaitASecondPopup : IGoldenPantryConfirmationPopup
    {
    }
}
