/*
 * Album analytics reports: opening an album with its navigation state and source, opening a page
 * or a set by id, and back and close clicks per page.
 */
using BB.Features.Albums.Common.Layout;

namespace BB.Features.Albums.Common.Analytics
{
    public interface IAlbumAnalytics
    {
        void ReportOpenAlbumClicked(NavigationState state, OpenAlbumSource source);

        void ReportOpenPageClicked(AlbumPage page);

        void ReportOpenSetClicked(int setId);

        void ReportBackClicked(AlbumPage page);

        void ReportCloseAlbumClicked(AlbumPage page);
    }
}
