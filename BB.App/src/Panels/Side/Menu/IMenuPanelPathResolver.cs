/*
 * Resolves asset paths for the side menu panel, its button and two tooltips.
 */
namespace BB.App.Panels.Side.Menu
{
    public interface IMenuPanelPathResolver
    {
        string GetMenuPanelViewPath();

        string GetMenuButtonViewPath();

        string GetPersonalizedAdsMenuItemTooltipPath();

        string GetSlotsNewLocationTooltipPath();
    }
}
