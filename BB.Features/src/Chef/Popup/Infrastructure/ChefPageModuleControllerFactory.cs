/*
 * Provides an IChefPageControllerFactory that creates a single ChefPageModuleController for every
 * page, passing the page and its parameters inside that controller's Parameters object.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class ChefPageModuleControllerFactory : IChefPageControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ChefPageModuleControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<OperationResult<ChefPageControllerBase>> CreateAsync(ControllerBase controller, ChefPage page, ChefPageParametersBase parameters = null)
        {
            // There is no switch here, so Undefined and unlisted pages also reach the command
            // instead of throwing as in ChefPageControllerFactory; the result is rewrapped the
            // same way.
            OperationResult<ChefPageModuleController> result = await _createControllerCommand.CreateControllerAsync<ChefPageModuleController, ChefPageModuleController.Parameters>(
                new ChefPageModuleController.Parameters(page, parameters),
                null,
                controller.ViewContext,
                null,
                null,
                controller.StopToken);

            return result.IsCompleted ? new OperationResult<ChefPageControllerBase>(result.Result) : new OperationResult<ChefPageControllerBase>();
        }
    }
}
