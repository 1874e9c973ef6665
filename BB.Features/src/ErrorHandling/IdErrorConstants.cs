namespace BB.Features.ErrorHandling
{
    /// <summary>
    /// Error codes by feature, each name ending in its number; the values are those of
    /// <see cref="Errors"/>.
    /// </summary>
    public static class IdErrorConstants
    {
        public static class VideoAds
        {
            public const int VideoAdRequestCompleted_100813 = Errors.VideoAdsReceivedPopupForDisabledFeature;
            public const int VideoAdsIsNotActive_100819 = Errors.VideoAdsReceivedPopupForInactivePlacement;
        }
    }
}
