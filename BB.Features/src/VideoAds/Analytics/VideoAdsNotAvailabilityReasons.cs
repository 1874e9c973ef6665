/*
 * String constants that name why video ads are unavailable. Because of nameof, each value equals
 * its field name (for example, NotActive is "NotActive"), so renaming a field also changes its
 * value.
 */
namespace BB.Features.VideoAds.Analytics
{
    internal class VideoAdsNotAvailabilityReasons
    {
        public const string NotActive = nameof(NotActive);
        public const string IsBeingViewed = nameof(IsBeingViewed);
        public const string InvalidReward = nameof(InvalidReward);
        public const string NotPreloadedSinceLastView = nameof(NotPreloadedSinceLastView);
        public const string NotPreloadedSinceAppStart = nameof(NotPreloadedSinceAppStart);
        public const string NotPreloadedAtCooldownExpiration = nameof(NotPreloadedAtCooldownExpiration);
    }
}
