/*
 * Opens an album under a parent controller and records where it was opened from; the overloads add
 * a starting navigation state or a user model, and the view context is optional.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout;
using BB.Features.User.Models;

namespace BB.Features.Albums.Common
{
    public interface IOpenAlbumCommand
    {
        Task ExecuteAsync(ControllerBase controller, AlbumId albumId, OpenAlbumSource source, IViewContext viewContext = null);
        Task ExecuteAsync(ControllerBase controller, AlbumId albumId, NavigationState state, OpenAlbumSource source, IViewContext viewContext = null);
        Task ExecuteAsync(ControllerBase controller, AlbumId albumId, UserModel userModel, OpenAlbumSource source, IViewContext viewContext = null);
    }
}
