namespace BB.Features.Analytics.GameInstrumentation.Video
{
    /// <summary>
    /// Kind of video being played.
    /// </summary>
    public enum VideoType
    {
        FeaturedSystemVideo,

        CityVideo,
        // The kind 014's explanation videos report under.
        Other
    }
}
