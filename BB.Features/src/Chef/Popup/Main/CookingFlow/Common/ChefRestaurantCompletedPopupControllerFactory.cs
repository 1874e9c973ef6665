/*
 * Chooses and creates the completion popup controller for a restaurant-completed model. A
 * recompletion gets the round-completed popup, and any other model gets the restaurant-completed
 * popup. Both are created through the controller command and returned as the common base type.
 */
using System.Threading.Tasks;

using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Main.CookingFlow.CookOffChallenge.RoundCompleted;
using BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted;
using Core;
using Monosyne.Scene.V3;
using Ioc;


namespace BB.Features.Chef.Popup.Main.CookingFlow.Common
{
    internal class ChefRestaurantCompletedPopupControllerFactory : IChefRestaurantCompletedPopupControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ChefRestaurantCompletedPopupControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task<OperationResult<ControllerWithResultBase>> CreateAsync(ControllerBase controller,
            RestaurantCompletedModel model)
        {
            // For example, a model with IsRecompletion true produces a
            // ChefRoundCompletedPopupController.
            return model.IsRecompletion
                ? CreateAsync<ChefRoundCompletedPopupController>(controller, model)
                : CreateAsync<ChefRestaurantCompletedPopupController>(controller, model);
        }

        private async Task<OperationResult<ControllerWithResultBase>> CreateAsync<TController>(
            ControllerBase controller,
            RestaurantCompletedModel model) where TController : ControllerWithResultBase
        {
            // The model is passed to the new controller, and creation is cancelled by the calling
            // controller's StopToken.
            var controllerResult = await _createControllerCommand.CreateControllerAsync<TController, RestaurantCompletedModel>(model,
                cancellationToken: controller.StopToken);

            // The typed result is rewrapped as the base type. An incomplete creation yields an
            // empty OperationResult, which the caller has to check.
            return controllerResult.IsCompleted
                ? new OperationResult<ControllerWithResultBase>(controllerResult.Result)
                : new OperationResult<ControllerWithResultBase>();
        }
    }
}
