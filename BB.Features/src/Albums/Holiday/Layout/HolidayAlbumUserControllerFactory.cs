/*
 * Creates the page controllers for the user's own holiday album: main page, main tutorial, a set
 * page, crafting tutorial and crafting page. Each method calls ICreateControllerCommand with the
 * caller's stop token and checks IsCompleted. It returns an empty OperationResult when the
 * creation did not complete, or else wraps the created controller as an AlbumPageControllerBase.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Crafting.Controllers;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Controllers;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Tutorial.Controllers;
using BB.Features.Albums.Holiday.Layout.Set.Controllers;
using Core;

namespace BB.Features.Albums.Holiday.Layout
{
    internal class HolidayAlbumUserControllerFactory : IUserAlbumControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public HolidayAlbumUserControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateMainAsync(ControllerBase controller)
        {
            // The caller's ViewContext is passed, so the main page is created in the caller's view
            // context.
            var mainPage = await _createControllerCommand.CreateControllerAsync<UserAlbumMainPageController>(null, controller.ViewContext, null, null, controller.StopToken);
            // A creation that did not complete, for example one stopped through the stop token, is
            // reported as an empty result instead of a controller.
            if (!mainPage.IsCompleted)
            {
                return new OperationResult<AlbumPageControllerBase>();
            }

            return new OperationResult<AlbumPageControllerBase>(mainPage.Result);
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateMainTutorialAsync(ControllerBase controller)
        {
            // Unlike the main page, the tutorial controller gets no ViewContext from the caller.
            var mainTutorialPage = await _createControllerCommand.CreateControllerAsync<AlbumMainTutorialController>(null, null, null, null, controller.StopToken);
            if (!mainTutorialPage.IsCompleted)
            {
                return new OperationResult<AlbumPageControllerBase>();
            }

            return new OperationResult<AlbumPageControllerBase>(mainTutorialPage.Result);
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateSetAsync(ControllerBase controller, int setId)
        {
            // The set id reaches the holiday set controller only through these parameters.
            var parameters = new AlbumSetPageParameters(setId);
            var setPage = await _createControllerCommand.CreateControllerAsync<HolidayAlbumUserSetPageController, AlbumSetPageParameters>
                (parameters, null, controller.ViewContext, null, null, controller.StopToken);
            if (!setPage.IsCompleted)
            {
                return new OperationResult<AlbumPageControllerBase>();
            }

            return new OperationResult<AlbumPageControllerBase>(setPage.Result);
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateCraftingTutorialAsync(ControllerBase controller)
        {
            // Like the main tutorial, the crafting tutorial is created without the caller's
            // ViewContext.
            var craftingTutorialPage = await 
                _createControllerCommand.CreateControllerAsync<AlbumCraftingTutorialController>(null, null, null, null, controller.StopToken);

            if (!craftingTutorialPage.IsCompleted)
            {
                return new OperationResult<AlbumPageControllerBase>();
            }

            return new OperationResult<AlbumPageControllerBase>(craftingTutorialPage.Result);
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateCraftingAsync(ControllerBase controller)
        {
            // The crafting page gets the caller's ViewContext, like the main and set pages.
            var craftingPageController = await 
                _createControllerCommand.CreateControllerAsync<AlbumCraftingPageController>(null, controller.ViewContext, null, null, controller.StopToken);

            if (!craftingPageController.IsCompleted)
            {
                return new OperationResult<AlbumPageControllerBase>();
            }

            return new OperationResult<AlbumPageControllerBase>(craftingPageController.Result);
        }
    }
}
