/*
 * Presenter for the garden field. It is set up with a controller and a root node, then filled from
 * a ChefGarden, and then drives watering, secret and just unlocked spot reveals, tutorial
 * tooltips, and planting and removal animations. It is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Garden.Models;
using Monosyne.Scene.V3;
using Core;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal interface IChefGardenFieldPresenter : IDisposable
    {
        void Initialize(ControllerBase controller, ContainerNode rootNode);
        /// <summary>
        /// Only setup takes a cancellation token; the other asynchronous members take none.
        /// </summary>
        Task SetupFieldAsync(ChefGarden garden, IViewContext viewContext, CancellationToken token);
        Task WaterAsync(IViewContext viewContext);
        Task PlaySecretSpotsAppearingAsync();
        Task ShowJustUnlockedSpotsAsync();
        /// <summary>
        /// The IfNeeded methods decide for themselves whether to show their tooltip.
        /// </summary>
        void ShowIngredientReadyTooltipIfNeeded();
        void ShowPlantTooltipIfNeeded();
        Task PlayPlantingAnimationAsync(ChefGardenPlantedSpot spot, IViewContext viewContext);
        Task PlayRemovingAnimationAsync(ChefGardenEmptySpot spot, IViewContext viewContext);
    }
}
