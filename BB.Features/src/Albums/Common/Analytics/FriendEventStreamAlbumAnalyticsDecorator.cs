/*
 * Wraps friend-album analytics so that each report also goes to the event stream. Every method
 * first calls the wrapped instance and then sends a generated friend event. That event is built
 * from enum values cast to int and the session's album id. If the wrapped call throws, as the base
 * does for unlisted pages, no stream event is sent. Opening a set reuses the open-page event with
 * page Set and the real set id, while other page opens pass EmptySetId.
 */
using BB.Features.Albums.Common.Layout;

using EventStream;

namespace BB.Features.Albums.Common.Analytics
{
    internal class FriendEventStreamAlbumAnalyticsDecorator : IFriendAlbumAnalytics
    {
        /// <summary>
        /// Sent as the set id when the opened page is not a set.
        /// </summary>
        private const int EmptySetId = -1;

        private readonly IFriendAlbumAnalytics _analytics;
        private readonly IEventStream _eventStream;
        private readonly AlbumSession _albumSession;

        public FriendEventStreamAlbumAnalyticsDecorator(IFriendAlbumAnalytics analytics, IEventStream eventStream, AlbumSession albumSession)
        {
            _analytics = analytics;
            _eventStream = eventStream;
            _albumSession = albumSession;
        }

        public void ReportOpenAlbumClicked(NavigationState state, OpenAlbumSource source)
        {
            _analytics.ReportOpenAlbumClicked(state, source);
            _eventStream.SendAsync(GeneratedEvents.FRIEND_ALBUM_OPEN_CLICKED((int)source, (int)state.Page, _albumSession.AlbumId));
        }

        public void ReportOpenPageClicked(AlbumPage page)
        {
            _analytics.ReportOpenPageClicked(page);
            _eventStream.SendAsync(GeneratedEvents.FRIEND_ALBUM_OPEN_PAGE_CLICKED((int)page, EmptySetId, _albumSession.AlbumId));
        }

        public void ReportOpenSetClicked(int setId)
        {
            _analytics.ReportOpenSetClicked(setId);
            _eventStream.SendAsync(GeneratedEvents.FRIEND_ALBUM_OPEN_PAGE_CLICKED((int)AlbumPage.Set, setId, _albumSession.AlbumId));
        }

        public void ReportBackClicked(AlbumPage page)
        {
            _analytics.ReportBackClicked(page);
            _eventStream.SendAsync(GeneratedEvents.FRIEND_ALBUM_BACK_BUTTON_CLICKED(_albumSession.AlbumId, (int)page));
        }

        public void ReportCloseAlbumClicked(AlbumPage page)
        {
            _analytics.ReportCloseAlbumClicked(page);
            _eventStream.SendAsync(GeneratedEvents.FRIEND_ALBUM_CLOSE_BUTTON_CLICKED(_albumSession.AlbumId, (int)page));
        }
    }
}
