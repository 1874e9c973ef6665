/*
 * Builds a ModuleLifecycleController for one module model by calling the injected
 * create-controller command, then returns that controller typed as ModuleControllerBase. The
 * command is the factory's only state, so each CreateAsync call is independent of the others.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Commands;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Room.Modules
{
    /// <summary>
    /// Wraps each module model in a ModuleLifecycleController created on the given canvas.
    /// </summary>
    internal class ModuleLifecycleControllerFactory : IModuleLifecycleControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ModuleLifecycleControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<ModuleControllerBase>> CreateAsync(ModuleModel model, ContainerNode canvas, IViewContext viewContext, CancellationToken token)
        {
            // The model reaches the new controller only through this Parameters object, which is
            // the parameter type the command's generic call pairs with ModuleLifecycleController.
            var controllerParameters = new ModuleLifecycleController.Parameters(model);
            var controllerResult = await _createControllerCommand.CreateControllerAsync<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                parameters: controllerParameters,
                viewContext: viewContext,
                canvas: canvas,
                cancellationToken: token);
            // A cancelled creation returns an empty result, so callers must check IsCancelled
            // before reading Result.
            if (controllerResult.IsCancelled)
            {
                return new OperationResult<ModuleControllerBase>();
            }

            // The controller is returned as its ModuleControllerBase base, so callers never see
            // the concrete lifecycle type.
            return new OperationResult<ModuleControllerBase>(controllerResult.Result);
        }
    }
}
