/*
 * Shows a chef tip on the garden page by creating a child controller for it. ExecuteAsync switches
 * on the runtime type of the tip model. Dish tips are validated and, if valid, passed to
 * ShowTipAsync with ChefGardenPageDishTipController. Any other model type completes at once with
 * an empty result. Invalid dish models are reported to the error handler with the validator's
 * message and context, and also end with an empty result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
    internal class ShowChefGardenPageTipCommand : IShowChefTipCommand
    {
        public ShowChefGardenPageTipCommand(
            IChefTipModelValidator modelValidator,
            IErrorHandler errorHandler,
            ICreateControllerCommand createControllerCommand
        )
        {
            _modelValidator = modelValidator;
            _errorHandler = errorHandler;
            _createControllerCommand = createControllerCommand;
        }

        public Task<IOperationResult<ChefTipControllerResultBase>> ExecuteAsync(
            ControllerBase controller,
            ContainerNode canvas,
            ChefExternalTipModel tipModel,
            CancellationToken token
        )
        {
            switch (tipModel)
            {
                case ChefDishExternalTipModel dishTipModel:
                    return ShowDishTipAsync(controller, canvas, dishTipModel, token);
                // Every non-dish model ends here, and no controller is created for it.
                default:
                    return Task
                        .FromResult(new OperationResult<ChefTipControllerResultBase>())
                        .AsInterfaceAsync();
            }
        }

        private Task<IOperationResult<ChefTipControllerResultBase>> ShowDishTipAsync(
            ControllerBase controller,
            ContainerNode canvas,
            ChefDishExternalTipModel tipModel,
            CancellationToken token
        )
        {
            var validationResult = _modelValidator.Validate(tipModel);
            if (!validationResult.IsValid)
            {
                // The error carries the validator's context, so the report shows which field
                // failed.
                _errorHandler.Handle(new ReportableError(Errors.ChefTipInvalidDataError, validationResult.ErrorMessage)
                    .WithErrorContext(validationResult.ErrorContext)
                );
                return Task.FromResult(new OperationResult<ChefTipControllerResultBase>()).AsInterfaceAsync();
            }

            return ShowTipAsync<ChefGardenPageDishTipController, ChefDishExternalTipModel>(
                controller,
                canvas,
                tipModel,
                token
            );
        }

        private Task<IOperationResult<ChefTipControllerResultBase>> ShowTipAsync<TController, TModel>(
            ControllerBase controller,
            ContainerNode canvas,
            TModel tipModel,
            CancellationToken token
        )
            where TController : ControllerWithResultBase<ChefTipControllerResultBase>
            where TModel : ChefExternalTipModel
        {
            // The new controller is added under the given parent with the parent's ViewContext and
            // the canvas passed in, while container is left null. AsInterfaceAsync then converts
            // the command's task into the interface result type.
            var command = _createControllerCommand.CreateAndAddControllerAsync<TController, TModel,
                ChefTipControllerResultBase>(
                controller,
                tipModel,
                viewContext: controller.ViewContext,
                canvas: canvas,
                container: null,
                cancellationToken: token
            );

            return command.AsInterfaceAsync();
        }

        private readonly IChefTipModelValidator _modelValidator;
        private readonly IErrorHandler _errorHandler;
        private readonly ICreateControllerCommand _createControllerCommand;
    }
}
