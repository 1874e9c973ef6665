/*
 * Tab strip of the banner panel. It raises tab clicks, exposes one container per tab and sets the
 * initial or active tab. It shows or hides the special dish indication, updates the garden and
 * mission indications, toggles clipping and shows tooltips.
 */
using System;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal interface IChefBannersPanelTabsComponent : IDisposable
    {
        event Action<BannersPanelTabType> TabClicked;

        ContainerNode LeaderBoardContainer { get; }
        ContainerNode SliderContainer { get; }
        ContainerNode GardenContainer { get; }
        ContainerNode MissionContainer { get; }

        /// <summary>
        /// Awaitable, unlike SetInitialTab, which returns void.
        /// </summary>
        Task SetActiveTabAsync(BannersPanelTabType tab);
        void SetInitialTab(BannersPanelTabType tab);
        
        Task ShowSpecialDishIndicationWithAnimationAsync(SliderTabIndication indication);
        void ShowSpecialDishIndication(SliderTabIndication indication);
        Task HideSpecialDishIndicationWithAnimationAsync();
        void HideSpecialDishIndication();

        void UpdateGardenStatus(bool showIndication);
        void UpdateMissionStatus(bool showIndication);

        void ToggleClip(bool isClipped);
        
        Task ShowMissionTooltipAsync();
        Task ShowPlantTooltipAsync();
        Task ShowSpecialTooltipAsync();
    }
}
