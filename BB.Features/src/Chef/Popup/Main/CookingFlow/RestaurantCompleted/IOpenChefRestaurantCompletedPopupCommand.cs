/*
 * Opens the restaurant completed popup under a parent controller and reports the outcome as an
 * operation result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted
{
    internal interface IOpenChefRestaurantCompletedPopupCommand
    {
        Task<IOperationResult> ExecuteAsync(ControllerBase parentController, IViewContext viewContext);
    }
}
