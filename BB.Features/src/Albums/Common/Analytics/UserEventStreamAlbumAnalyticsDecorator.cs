/*
 * Wraps user-album analytics so that every report is also sent to the event stream as a generated
 * event. Each method calls the wrapped analytics first and sends the stream event second. So when
 * the inner call throws, as the base does for unlisted pages or sources, no stream event goes out.
 * Page and source enums are cast to int, and the album id is read from the session at each call.
 * Beyond the shared navigation reports, it also covers lets-start and every recompletion step.
 */
using BB.Features.Albums.Common.Layout;

using EventStream;

namespace BB.Features.Albums.Common.Analytics
{
    internal class UserEventStreamAlbumAnalyticsDecorator : IUserAlbumAnalytics
    {
        /// <summary>
        /// Sent as the set id in open-page events whose page is not a set.
        /// </summary>
        private const int EmptySetId = -1;

        private readonly IUserAlbumAnalytics _analytics;
        private readonly IEventStream _eventStream;
        private readonly AlbumSession _albumSession;

        public UserEventStreamAlbumAnalyticsDecorator(IUserAlbumAnalytics analytics,
            IEventStream eventStream, AlbumSession albumSession)
        {
            _analytics = analytics;
            _eventStream = eventStream;
            _albumSession = albumSession;
        }

        public void ReportOpenAlbumClicked(NavigationState state, OpenAlbumSource source)
        {
            _analytics.ReportOpenAlbumClicked(state, source);
            // The stream event always carries the source, the state's page and the album id. This
            // differs from the instrumentation event, which adds page and set data only for
            // deeplinks.
            _eventStream.SendAsync(GeneratedEvents.ALBUM_OPEN_CLICKED((int)source, (int)state.Page, _albumSession.AlbumId));
        }

        public void ReportOpenPageClicked(AlbumPage page)
        {
            _analytics.ReportOpenPageClicked(page);
            _eventStream.SendAsync(GeneratedEvents.ALBUM_OPEN_PAGE_CLICKED((int)page, EmptySetId, _albumSession.AlbumId));
        }

        /// <summary>
        /// Set openings share the open-page event, with page fixed to Set and the given set id.
        /// Consumers can tell them apart from other page opens by the page value.
        /// </summary>
        public void ReportOpenSetClicked(int setId)
        {
            _analytics.ReportOpenSetClicked(setId);
            _eventStream.SendAsync(GeneratedEvents.ALBUM_OPEN_PAGE_CLICKED((int)AlbumPage.Set, setId, _albumSession.AlbumId));
        }

        public void ReportLetsStartClicked(AlbumPage page)
        {
            _analytics.ReportLetsStartClicked(page);
            // Argument order differs between generated events: lets-start, back and close take the
            // album id first, while the open events take it last.
            _eventStream.SendAsync(GeneratedEvents.ALBUM_LETS_START_CLICKED(_albumSession.AlbumId, (int)page));
        }

        public void ReportBackClicked(AlbumPage page)
        {
            _analytics.ReportBackClicked(page);
            _eventStream.SendAsync(GeneratedEvents.ALBUM_BACK_BUTTON_CLICKED(_albumSession.AlbumId, (int)page));
        }

        public void ReportCloseAlbumClicked(AlbumPage page)
        {
            _analytics.ReportCloseAlbumClicked(page);
            _eventStream.SendAsync(GeneratedEvents.ALBUM_CLOSE_BUTTON_CLICKED(_albumSession.AlbumId, (int)page));
        }

        /// <summary>
        /// The recompletion events that follow carry only the album id.
        /// </summary>
        public void ReportRecompleteClicked()
        {
            _analytics.ReportRecompleteClicked();
            _eventStream.SendAsync(GeneratedEvents.ALBUM_RECOMPLETE_CLICKED(_albumSession.AlbumId));
        }
        public void ReportRecompleteInfoPopupImpression()
        {
            _analytics.ReportRecompleteInfoPopupImpression();
            _eventStream.SendAsync(GeneratedEvents.ALBUM_RECOMPLETE_INFO_POPUP_IMPRESSION(_albumSession.AlbumId));
        }
        public void ReportRecompleteInfoPopupLetsDoClicked()
        {
            _analytics.ReportRecompleteInfoPopupLetsDoClicked();
            _eventStream.SendAsync(GeneratedEvents.ALBUM_RECOMPLETE_INFO_POPUP_LETS_DO_CLICKED(_albumSession.AlbumId));
        }
        public void ReportRecompleteInfoPopupCloseClicked()
        {
            _analytics.ReportRecompleteInfoPopupCloseClicked();
            _eventStream.SendAsync(GeneratedEvents.ALBUM_RECOMPLETE_INFO_POPUP_CLOSE_CLICKED(_albumSession.AlbumId));
        }
        public void ReportRecompleteConfirmPopupImpression()
        {
            _analytics.ReportRecompleteConfirmPopupImpression();
            _eventStream.SendAsync(GeneratedEvents.ALBUM_RECOMPLETE_CONFIRM_POPUP_IMPRESSION(_albumSession.AlbumId));
        }
        public void ReportRecompleteConfirmPopupYesClicked()
        {
            _analytics.ReportRecompleteConfirmPopupYesClicked();
            _eventStream.SendAsync(GeneratedEvents.ALBUM_RECOMPLETE_CONFIRM_POPUP_YES_CLICKED(_albumSession.AlbumId));
        }
        public void ReportRecompleteConfirmPopupNoClicked()
        {
            _analytics.ReportRecompleteConfirmPopupNoClicked();
            _eventStream.SendAsync(GeneratedEvents.ALBUM_RECOMPLETE_CONFIRM_POPUP_NO_CLICKED(_albumSession.AlbumId));
        }
    }
}
