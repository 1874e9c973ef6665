/*
 * Friend-album analytics that adds nothing to the base. It only forwards its dependencies, so
 * friend events differ from user events only through the injected modifier.
 */
using BB.Features.Albums.Common.Layout;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Features.Albums.Common.Analytics
{
    internal class FriendAlbumAnalytics : AlbumAnalyticsBase, IFriendAlbumAnalytics
    {
        public FriendAlbumAnalytics(AlbumSession albumSession,
            IAlbumAnalyticsActionModifier albumAnalyticsActionModifier,
            IGameInstrumentationFacade gameInstrumentationFacade) :
            base(albumSession,
                albumAnalyticsActionModifier,
                gameInstrumentationFacade)
        {
        }
    }
}
