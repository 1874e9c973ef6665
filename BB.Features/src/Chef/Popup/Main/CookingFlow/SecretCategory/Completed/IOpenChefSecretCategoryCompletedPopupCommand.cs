/*
 * Opens the secret category completed popup under a controller and returns a Unit-typed operation
 * result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Completed
{
    internal interface IOpenChefSecretCategoryCompletedPopupCommand
    {
        Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
