/*
 * Shows completed item screens for a collection of rewards under a parent controller; the view
 * context and settings are optional and default to null.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Features.Albums.Common.CompletedItems
{
    public interface IAlbumCompletedItemsViewer
    {
        Task ShowCompletedItemsAsync(ControllerBase parentController, IReadOnlyCollection<RewardModel> rewards, IViewContext viewContext = null, AlbumCompletedItemsViewerSettings settings = null);
    }
}
