/*
 * Creates the controller for a chef popup page through the create-controller command, choosing the
 * controller type by page. Pages that take parameters cast them to that page's parameter type,
 * while Pantry, GoldenPantry and Rules ignore them. Every typed result is rewrapped as an
 * OperationResult of ChefPageControllerBase, so callers get a single result type.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden;
using BB.Features.Chef.Popup.GoldenPantry;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Pantry;
using BB.Features.Chef.Popup.Rules;
using BB.Features.Chef.Popup.TiersMap;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class ChefPageControllerFactory : IChefPageControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ChefPageControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task<OperationResult<ChefPageControllerBase>> CreateAsync(ControllerBase controller, ChefPage page, ChefPageParametersBase parameters = null)
        {
            switch (page)
            {
                case ChefPage.Main:
                case ChefPage.Kitchen:
                    // Main and Kitchen both get ChefMainAndKitchenPageController with
                    // ChefMainPageParameters, matching the shared main scope built by
                    // ChefPageContainerFactory.
                    return CreateInternalAsync<ChefMainAndKitchenPageController, ChefMainPageParameters>(controller, parameters);
                case ChefPage.Pantry:
                    return CreateInternalAsync<ChefPantryPageController>(controller);
                case ChefPage.GoldenPantry:
                    return CreateInternalAsync<ChefGoldenPantryPageController>(controller);
                case ChefPage.Rules:
                    return CreateInternalAsync<ChefRulesPageController>(controller);
                case ChefPage.Leaderboard:
                    return CreateInternalAsync<ChefLeaderboardPageController, ChefLeaderBoardPageParameters>(controller, parameters);
                case ChefPage.TiersMap:
                    return CreateInternalAsync<ChefTiersMapPageController, ChefTiersMapPageParameters>(controller, parameters);
                case ChefPage.Garden:
                    // Garden is requested by the type ChefGardenPageControllerBase rather than a
                    // concrete page controller.
                    return CreateInternalAsync<ChefGardenPageControllerBase, ChefGardenPageParameters>(controller, parameters);
                case ChefPage.Undefined:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }
        }

        /// <summary>
        /// Both helpers pass the caller's ViewContext and StopToken, and null for the remaining
        /// arguments.
        /// </summary>
        private async Task<OperationResult<ChefPageControllerBase>> CreateInternalAsync<TController>(ControllerBase controller) where TController : ChefPageControllerBase
        {
            OperationResult<TController> result = await _createControllerCommand.CreateControllerAsync<TController>(null, controller.ViewContext, null, null, controller.StopToken);

            // A completed result is rewrapped with its controller; any other outcome becomes a new
            // OperationResult built with its parameterless constructor.
            return result.IsCompleted ? new OperationResult<ChefPageControllerBase>(result.Result) : new OperationResult<ChefPageControllerBase>();
        }

        private async Task<OperationResult<ChefPageControllerBase>> CreateInternalAsync<TController, TParameters>(ControllerBase controller, ChefPageParametersBase parameters) where TController : ChefPageControllerBase
        {
            // Going through object allows the base-typed parameters to be cast to TParameters. A
            // parameters object of another type throws InvalidCastException, and null passes
            // through unchanged when TParameters is a class.
            OperationResult<TController> result = await _createControllerCommand.CreateControllerAsync<TController, TParameters>((TParameters)(object)parameters, null, controller.ViewContext, null, null, controller.StopToken);

            return result.IsCompleted ? new OperationResult<ChefPageControllerBase>(result.Result) : new OperationResult<ChefPageControllerBase>();
        }
    }
}
