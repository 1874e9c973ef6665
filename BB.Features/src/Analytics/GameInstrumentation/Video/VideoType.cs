namespace BB.Features.Analytics.GameInstrumentation.Video
{
    /// <summary>
    /// Kind of video being played.
    /// </summary>
    public enum VideoType
    {
        FeaturedSystemVideo,

        CityVideo,
        // The kind BB.Bingo's explanation videos report under.
        Other
    }
}
