/*
 * Start-up data for an album controller: the navigation state to open first and where the album
 * was opened from. Both are fixed at construction.
 */
using BB.Features.Albums.Common.Analytics;

namespace BB.Features.Albums.Common.Layout.Controllers
{
    internal class AlbumControllerParameters
    {
        #region Fields

        public readonly NavigationState InitialState;
        public readonly OpenAlbumSource Source;

        #endregion Fields

        public AlbumControllerParameters(NavigationState state, OpenAlbumSource source)
        {
            InitialState = state;
            Source = source;
        }
    }
}
