/*
 * Opens an album from the map panel. CheckConditions accepts only OpenAlbumEvent, with default
 * launch options. LaunchAsync then passes that event's album id, the context's parent and its view
 * context to the open-album command, with the featured dock as the source.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Events;
using BB.Features.Infra;
using JetBrains.Annotations;

namespace BB.Features.Albums
{
    [UsedImplicitly]
    class AlbumMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenAlbumCommand _openAlbumCommand;

        public AlbumMapPanelFeatureLauncher(IOpenAlbumCommand openAlbumCommand)
        {
            _openAlbumCommand = openAlbumCommand;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            options = MapPanelFeatureLaunchOptions.Default;
            return e is OpenAlbumEvent;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The cast relies on CheckConditions having accepted this event, so it assumes e is an
            // OpenAlbumEvent.
            return _openAlbumCommand.ExecuteAsync(context.Parent, ((OpenAlbumEvent) e).AlbumId, OpenAlbumSource.FeaturedDock, context.ViewContext);
        }
    }
}
