/*
 * Creates the page controllers for viewing a friend's holiday album. The friend's UserModel and,
 * for a set page, the set id and that friend's stickers are carried in a parameters object. Failed
 * or incomplete creations become an empty OperationResult, the same as in the user-album factory.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Controllers;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Holiday.Layout.Set.Controllers;
using BB.Features.User.Models;
using Core;

namespace BB.Features.Albums.Holiday.Layout.Set
{
    internal class HolidayAlbumFriendControllerFactory : IFriendAlbumControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public HolidayAlbumFriendControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateMainAsync(ControllerBase controller, UserModel userModel)
        {
            var parameters = new FriendAlbumMainPageControllerParameters(userModel);
            // The friend main page is created without the caller's ViewContext. The set page below
            // passes it.
            var mainPage = await _createControllerCommand.CreateControllerAsync<FriendAlbumMainPageController, FriendAlbumMainPageControllerParameters>
                (parameters, null, null, null, null, controller.StopToken);
            if (!mainPage.IsCompleted)
            {
                return new OperationResult<AlbumPageControllerBase>();
            }

            return new OperationResult<AlbumPageControllerBase>(mainPage.Result);
        }

        public async Task<OperationResult<AlbumPageControllerBase>> CreateSetAsync(ControllerBase controller, int setId, AlbumSticker[] userStickers, UserModel userModel)
        {
            // The friend's sticker array is handed to the set controller as-is, so the set page
            // shows that friend's stickers and not the current user's.
            var parameters = new FriendAlbumSetPageParameters(setId, userStickers, userModel);
            var setPage = await _createControllerCommand.CreateControllerAsync<HolidayAlbumFriendSetPageController, FriendAlbumSetPageParameters>
                (parameters, null, controller.ViewContext, null, null, controller.StopToken);
            if (!setPage.IsCompleted)
            {
                return new OperationResult<AlbumPageControllerBase>();
            }

            return new OperationResult<AlbumPageControllerBase>(setPage.Result);
        }
    }
}
