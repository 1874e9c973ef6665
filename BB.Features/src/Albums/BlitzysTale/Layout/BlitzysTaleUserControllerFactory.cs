/*
 * Builds each of this album's page controllers on request and returns it as the common page
 * controller base type. Every page is created through the shared create-controller command and can
 * be cancelled with the calling controller's stop token. The main, set and crafting pages are also
 * created inside the caller's view context, while the two tutorial controllers get no view
 * context. If creation does not complete, the method returns an empty result of the base type
 * instead of throwing, so callers must check completion before using the controller.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.BlitzysTale.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Crafting.Controllers;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Controllers;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Tutorial.Controllers;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.BlitzysTale.Layout
{
    internal class BlitzysTaleUserControllerFactory : IUserAlbumControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public BlitzysTaleUserControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateMainAsync(ControllerBase controller)
        {
            // Created inside the caller's view context and cancelled through the caller's stop
            // token.
            OperationResult<UserAlbumMainPageController> result = await _createControllerCommand
                .CreateControllerAsync<UserAlbumMainPageController>(
                    viewContext: controller.ViewContext,
                    cancellationToken: controller.StopToken
                );

            // Rewraps the typed controller as the base page type. An incomplete result, from a
            // cancelled or failed creation, becomes an empty result with no controller.
            return result.IsCompleted
                ? new OperationResult<AlbumPageControllerBase>(result.Result)
                : new OperationResult<AlbumPageControllerBase>();
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateMainTutorialAsync(
            ControllerBase controller
        )
        {
            // Unlike the main page, no view context is passed, so the tutorial controller is
            // created without the caller's context.
            OperationResult<AlbumMainTutorialController> result = await _createControllerCommand
                .CreateControllerAsync<AlbumMainTutorialController>(
                    cancellationToken: controller.StopToken
                );

            return result.IsCompleted
                ? new OperationResult<AlbumPageControllerBase>(result.Result)
                : new OperationResult<AlbumPageControllerBase>();
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateSetAsync(ControllerBase controller, int setId)
        {
            // The set id reaches the created set page controller only through this parameters
            // object; the factory does not check it.
            AlbumSetPageParameters parameters = new AlbumSetPageParameters(setId);
            OperationResult<BlitzysTaleUserSetPageController> result = await _createControllerCommand
                .CreateControllerAsync<BlitzysTaleUserSetPageController, AlbumSetPageParameters>(
                    parameters: parameters,
                    viewContext: controller.ViewContext,
                    cancellationToken: controller.StopToken
                );

            return result.IsCompleted
                ? new OperationResult<AlbumPageControllerBase>(result.Result)
                : new OperationResult<AlbumPageControllerBase>();
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateCraftingTutorialAsync(
            ControllerBase controller
        )
        {
            OperationResult<AlbumCraftingTutorialController> result = await _createControllerCommand
                .CreateControllerAsync<AlbumCraftingTutorialController>(
                    cancellationToken: controller.StopToken
                );

            return result.IsCompleted
                ? new OperationResult<AlbumPageControllerBase>(result.Result)
                : new OperationResult<AlbumPageControllerBase>();
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateCraftingAsync(ControllerBase controller)
        {
            OperationResult<AlbumCraftingPageController> result = await _createControllerCommand
                .CreateControllerAsync<AlbumCraftingPageController>(
                    viewContext: controller.ViewContext,
                    cancellationToken: controller.StopToken
                );

            return result.IsCompleted
                ? new OperationResult<AlbumPageControllerBase>(result.Result)
                : new OperationResult<AlbumPageControllerBase>();
        }
    }
}
