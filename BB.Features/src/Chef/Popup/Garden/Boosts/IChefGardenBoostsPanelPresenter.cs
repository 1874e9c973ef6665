/*
 * Presenter for the whole boosts panel. It has the same Initialize and SetData as the single
 * button presenter, plus the tooltip, refreshing all boosts and updating the panel's visibility.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Popup.Garden.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal interface IChefGardenBoostsPanelPresenter : IDisposable
    {
        void Initialize(ControllerBase controller, ContainerNode rootNode);
        void SetData(ChefGarden garden);
        void ShowBoostersTooltip();
        void UpdateBoosts();
        void UpdateBoostsPanelVisibility();
    }
}
