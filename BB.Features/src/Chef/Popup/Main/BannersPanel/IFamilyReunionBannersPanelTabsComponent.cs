/*
 * Banners panel tabs component that adds three awaitable tooltips: mission, plant and special.
 */
namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    using System.Threading.Tasks;

    internal interface IFamilyReunionBannersPanelTabsComponent : IChefBannersPanelTabsComponent
    {
        Task ShowMissionTooltipAsync();
        Task ShowPlantTooltipAsync();
        Task ShowSpecialTooltipAsync();
    }
}
