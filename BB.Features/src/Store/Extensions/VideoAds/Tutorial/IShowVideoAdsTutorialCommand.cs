/*
 * Shows the video ads tutorial for one tile view, given a view context, an asset string and a
 * placement name. The task carries no result and can be cancelled.
 */
using BB.Controllers;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Extensions.VideoAds.Tutorial
{
    internal interface IShowVideoAdsTutorialCommand
    {
        Task ExecuteAsync(IVideoAdsTileView tileView,
            IViewContext viewContext,
            string asset,
            string placementName,
            CancellationToken token);
    }
}
