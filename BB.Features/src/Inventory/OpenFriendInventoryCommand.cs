/*
 * Opens another user's inventory. It first preloads the inventory checkpoint resources and does
 * nothing further if preloading returns false. It then creates the inventory controller in friend
 * mode under the given controller and awaits its result. If the inventory closes with an album
 * request, the optional callback runs and the album opens for that same user.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Chef.Popup;
using BB.Features.Inventory.Results;
using BB.Features.Resources.Loader;
using BB.Features.User.Models;
using PackageAttributes;

namespace BB.Features.Inventory
{
    public class OpenFriendInventoryCommand : IOpenFriendInventoryCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IOpenAlbumCommand _openAlbumCommand;

        public OpenFriendInventoryCommand(ICreateControllerCommand createControllerCommand, IPreloadResourcesCommand preloadResourcesCommand, IOpenAlbumCommand openAlbumCommand)
        {
            _createControllerCommand = createControllerCommand;
            _preloadResourcesCommand = preloadResourcesCommand;
            _openAlbumCommand = openAlbumCommand;
        }

        public async Task ExecuteAsync(
            ControllerBase controller,
            InventoryTab initialTab,
            UserModel userModel,
            IViewContext viewContext = null,
            System.Action beforeAlbumOpening = null,
            int cityId = 0)
        {
            // Falls back to the calling controller's view context when none is passed.
            viewContext = viewContext ?? controller.ViewContext;

            // Preloading is tied to the caller's StopToken, so stopping the caller cancels the
            // whole flow.
            if (await _preloadResourcesCommand.ExecuteAsync(Checkpoints.Inventory, viewContext, controller.StopToken))
            {
                // The user's BuffaloId and FrameId identify whose inventory to show. cityId
                // defaults to 0 when the caller gives none.
                var args = new InventoryController.Parameters
                {
                    InitialTab = initialTab,
                    InventoryMode = InventoryMode.Friend,
                    UserId = userModel.BuffaloId,
                    FrameId = userModel.FrameId,
                    CityId = cityId
                };

                var result = await _createControllerCommand.CreateAndAddControllerAsync<InventoryController, InventoryController.Parameters, InventoryControllerResult>(controller, args, viewContext: viewContext);

                // Only a completed result of type OpenAlbumInventoryControllerResult leads
                // further; any other result ends the command with nothing else opened.
                if (result.IsCompleted)
                {
                    var context = result.Result as OpenAlbumInventoryControllerResult;

                    if (context != null)
                    {
                        // Runs after the inventory has finished and before the album command
                        // starts, and is skipped when null.
                        beforeAlbumOpening?.Invoke();
                        await _openAlbumCommand.ExecuteAsync(controller, context.AlbumId, userModel, OpenAlbumSource.Inventory, viewContext);
                    }
                }
            }
        }
    }
}
