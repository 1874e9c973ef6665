namespace BB.Features.Video.Player
{
    /// <summary>
    /// The video player that plays over the Bink decoder.
    /// </summary>
    public interface IBinkVideoPlayerView : IVideoPlayerView
    {
    }
}
