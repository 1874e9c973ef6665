/*
 * Lists how the side menu can close, returned by IMenuPanelView and IStandaloneMenuPanelView;
 * Closed is the default zero value.
 */
namespace BB.App.Panels.Side.Menu
{
    /// <summary>
    /// Side menu 's results.
    /// </summary>
    public enum MenuPanelResult
    {
        Closed,
        InventoryClicked,
        ReturnToMapClicked,
        BingoPointsClicked,
        DailyTournamentClicked,
        GiftCenterClicked,
        ConnectButtonClicked,
        AboutClicked,
        VipChatClicked,
        PersonalizedAdsToggleOnClicked,
        CommunityClicked,
        SlotsClicked
    }
}
