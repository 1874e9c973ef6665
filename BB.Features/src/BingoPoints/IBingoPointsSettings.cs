/*
 * Read-only switches for bingo points: Zuul service use, the close banner, the feature-closed
 * notification, and disabling the feature.
 */
namespace BB.Features.BingoPoints
{
    public interface IBingoPointsSettings
    {
        bool ZuulServiceEnabled { get; }
        bool IsCloseBannerActive { get; }
        bool IsFeatureClosedNotificationActive { get; }
        bool IsFeatureDisabled { get; }
    }
}
