/*
 * Asynchronously builds page controllers for a friend's album under a parent controller, each
 * wrapped in an OperationResult: the main page from a user model, or a set page from a set id,
 * that user's stickers and the user model.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.User.Models;
using Core;

namespace BB.Features.Albums.Common.Layout
{
    internal interface IFriendAlbumControllerFactory
    {
        Task<OperationResult<AlbumPageControllerBase>> CreateMainAsync(ControllerBase controller, UserModel userModel);

        Task<OperationResult<AlbumPageControllerBase>> CreateSetAsync(ControllerBase controller, int setId, AlbumSticker[] userStickers, UserModel userModel);
    }
}
