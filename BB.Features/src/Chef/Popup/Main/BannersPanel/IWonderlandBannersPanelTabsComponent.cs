/*
 * Banners panel tabs component that adds a call showing the mission basket chase tooltip.
 */
namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal interface IWonderlandBannersPanelTabsComponent : IChefBannersPanelTabsComponent
    {
        void ShowMissionBasketChaseTooltip();
    }
}
