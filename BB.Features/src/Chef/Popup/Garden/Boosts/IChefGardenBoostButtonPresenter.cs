/*
 * Presenter for one boost button. It is set up with a controller and a root node, fed a ChefGarden
 * through SetData, refreshed with UpdateBoost, and disposable.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Popup.Garden.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal interface IChefGardenBoostButtonPresenter : IDisposable
    {
        void Initialize(ControllerBase controller, ContainerNode rootNode);
        void SetData(ChefGarden garden);
        void UpdateBoost();
    }
}
