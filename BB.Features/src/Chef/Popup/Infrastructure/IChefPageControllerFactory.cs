/*
 * Asynchronously creates a chef page controller under a parent controller, wrapped in an operation
 * result; parameters default to null.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using Core;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPageControllerFactory
    {
        Task<OperationResult<ChefPageControllerBase>> CreateAsync(ControllerBase controller, ChefPage page, ChefPageParametersBase parameters = null);
    }
}
