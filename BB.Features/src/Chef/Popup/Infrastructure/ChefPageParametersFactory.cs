/*
 * Builds the parameters object a chef popup page is opened with, based on the page in the
 * ChefContext. Main, Kitchen and TiersMap parameters are built synchronously and wrapped with
 * Task.FromResult. Leaderboard and Garden first load their model through a service under a child
 * view context. Undefined yields null, and every other page gets a NullChefPageParameters
 * instance.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Infrastructure.Context;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.TiersMapPopup;
using BB.Features.Chef.Popup.TiersMap;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class ChefPageParametersFactory : IChefPageParametersFactory
    {
        private readonly IChefLeaderBoardsService _leaderBoardsService;
        private readonly IChefGardenService _gardenService;

        public ChefPageParametersFactory(IChefLeaderBoardsService leaderBoardsService, IChefGardenService gardenService)
        {
            _leaderBoardsService = leaderBoardsService;
            _gardenService = gardenService;
        }

        public Task<ChefPageParametersBase> CreateAsync(ControllerBase controller, ChefContext context, IViewContext viewContext, CancellationToken token)
        {
            switch (context.Page)
            {
                case ChefPage.Main:
                case ChefPage.Kitchen:
                    // Each call makes its own SelectDishLocker, so separate openings of the main
                    // page do not share one.
                    return Task.FromResult(CreateMainPageParameters());
                case ChefPage.TiersMap:
                    return Task.FromResult(CreateTiersMapPageParameters(context));
                case ChefPage.Leaderboard:
                    return CreateLeaderBoardPageParametersAsync(viewContext, token);
                case ChefPage.Garden:
                    return CreateGardenPageParametersAsync(controller, viewContext, token);
                case ChefPage.Undefined:
                    // Undefined gives null, unlike the default case, which gives a
                    // NullChefPageParameters instance.
                    return Task.FromResult((ChefPageParametersBase)null);
                default:
                    return Task.FromResult(CreateNullChefPageParameters());
            }
        }

        private static ChefPageParametersBase CreateMainPageParameters()
        {
            return new ChefMainPageParameters(new SelectDishLocker());
        }

        private static ChefPageParametersBase CreateTiersMapPageParameters(ChefContext context)
        {
            // Only a startup context whose link is CollectHourlyChest selects that mode; any other
            // context, or a startup context with another link, gets Default.
            if (context is ChefStartupContext startupContext && startupContext.LinkAction.Link == ChefLink.CollectHourlyChest)
            {
                return new ChefTiersMapPageParameters(ChefTiersMapShowingMode.CollectHourlyChest);
            }

            return new ChefTiersMapPageParameters(ChefTiersMapShowingMode.Default);
        }

        private async Task<ChefPageParametersBase> CreateLeaderBoardPageParametersAsync(IViewContext viewContext, CancellationToken token)
        {
            // The child view context is disposed when the method returns, on the cancelled path as
            // well.
            using (IViewContext childViewContext = viewContext.CreateChild())
            {
                IOperationResult<ChefLeaderBoardsModel> result = await _leaderBoardsService.GetLeaderBoardsAsync(childViewContext, token);
                // Cancellation of either the token or the service call returns null instead of
                // parameters; in any other outcome the result's Result is wrapped as it is.
                if (token.IsCancellationRequested || result.IsCancelled)
                {
                    return null;
                }

                return new ChefLeaderBoardPageParameters(result.Result);
            }
        }

        private async Task<ChefPageParametersBase> CreateGardenPageParametersAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            using (IViewContext childViewContext = viewContext.CreateChild())
            {
                // Follows the same pattern as the leaderboard load, except that the garden service
                // also receives the controller.
                IOperationResult<ChefGarden> result = await _gardenService.GetGardenAsync(controller, childViewContext, token);
                if (token.IsCancellationRequested || result.IsCancelled)
                {
                    return null;
                }

                return new ChefGardenPageParameters(result.Result);
            }
        }

        private static ChefPageParametersBase CreateNullChefPageParameters()
        {
            return new NullChefPageParameters();
        }
    }
}
