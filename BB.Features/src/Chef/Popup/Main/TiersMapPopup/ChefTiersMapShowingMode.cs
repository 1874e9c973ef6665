/*
 * Lists the tiers map showing modes. Default is zero, so an uninitialized value is Default.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    internal enum ChefTiersMapShowingMode
    {
        Default = 0,
        CollectHourlyChest
    }
}
