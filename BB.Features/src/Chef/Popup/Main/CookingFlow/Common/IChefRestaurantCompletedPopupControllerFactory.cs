/*
 * Creates the restaurant completed popup controller under a given controller from a model. The
 * controller comes back wrapped in an operation result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted;
using Core;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Common
{
    internal interface IChefRestaurantCompletedPopupControllerFactory
    {
        Task<OperationResult<ControllerWithResultBase>> CreateAsync(ControllerBase controller, RestaurantCompletedModel model);
    }
}
