/*
 * Creates the page controllers used when viewing a friend's album. The main page uses the shared
 * FriendAlbumMainPageController, and set pages use the Blitzy's Tale set-page controller. Both go
 * through the controller-creation command with the calling controller's StopToken. Each result is
 * narrowed to AlbumPageControllerBase, and an operation that did not complete becomes an empty
 * OperationResult.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Controllers;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Stickers;
using BB.Features.User.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Albums.BlitzysTale.Layout
{
    internal class BlitzysTaleFriendControllerFactory : IFriendAlbumControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public BlitzysTaleFriendControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// The main page gets only the friend's user model and, unlike the set page, is created
        /// without the caller's view context.
        /// </summary>
        public async Task<OperationResult<AlbumPageControllerBase>> CreateMainAsync(
            ControllerBase controller, UserModel userModel)
        {
            var parameters = new FriendAlbumMainPageControllerParameters(userModel);
            var operation =
                await _createControllerCommand.CreateControllerAsync<FriendAlbumMainPageController,
                    FriendAlbumMainPageControllerParameters>(parameters, cancellationToken: controller.StopToken).ConfigureAwait(false);
            // Only a completed operation carries a controller. Otherwise the parameterless, empty
            // result is returned, so callers have to check it before use.
            return operation.IsCompleted ? new OperationResult<AlbumPageControllerBase>(operation.Result) : new OperationResult<AlbumPageControllerBase>();
        }

        /// <summary>
        /// The set page receives the set id and the friend's stickers, and is created in the
        /// calling controller's ViewContext.
        /// </summary>
        public async Task<OperationResult<AlbumPageControllerBase>> CreateSetAsync(
            ControllerBase controller, int setId, AlbumSticker[] userStickers, UserModel userModel)
        {
            var parameters = new FriendAlbumSetPageParameters(setId, userStickers, userModel);
            var operation =
                await _createControllerCommand
                    .CreateControllerAsync<BlitzysTale.Layout.Set.Controllers.BlitzysTaleFriendSetPageController,
                        FriendAlbumSetPageParameters>(parameters,
                        viewContext: controller.ViewContext, cancellationToken: controller.StopToken).ConfigureAwait(false);
            return operation.IsCompleted ? new OperationResult<AlbumPageControllerBase>(operation.Result) : new OperationResult<AlbumPageControllerBase>();
        }
    }
}
