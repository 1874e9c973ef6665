/*
 * Asynchronously builds page controllers for the user's own album under a parent controller, each
 * wrapped in an OperationResult: the main page, a set page by id, the crafting page, and tutorial
 * variants of the main and crafting pages.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Infra;
using Core;

namespace BB.Features.Albums.Common.Layout
{
    internal interface IUserAlbumControllerFactory
    {
        Task<OperationResult<AlbumPageControllerBase>> CreateMainAsync(ControllerBase controller);

        Task<OperationResult<AlbumPageControllerBase>> CreateMainTutorialAsync(ControllerBase controller);

        Task<OperationResult<AlbumPageControllerBase>> CreateSetAsync(ControllerBase controller, int setId);

        Task<OperationResult<AlbumPageControllerBase>> CreateCraftingTutorialAsync(ControllerBase controller);

        Task<OperationResult<AlbumPageControllerBase>> CreateCraftingAsync(ControllerBase controller);
    }
}
