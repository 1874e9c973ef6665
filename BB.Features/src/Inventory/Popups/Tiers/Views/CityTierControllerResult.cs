namespace BB.Features.Inventory.Popups.Tiers.Views
{
    /// <summary>
    /// How the city tier popup was left: closed or via the play button.
    /// </summary>
    public enum CityTierControllerResult
    {
        Closed,
        PlayClicked,
        // The tier popup closed with its Continue button (the user can't play in the city now).
        ContinueClicked
    }
}
