/*
 * Extends the garden boosts panel presenter with disposal and a call that refreshes the panel's
 * visibility.
 */
namespace BB.Features.Chef.Popup.Garden.Boosts
{
    using System;

    internal interface IFamilyReunionGardenBoostsPanelPresenter : IChefGardenBoostsPanelPresenter, IDisposable
    {
        void UpdateBoostsPanelVisibility();
    }
}
