namespace BB.Features.Video.Player
{
    /// <summary>
    /// The video player that plays over an HLS stream.
    /// </summary>
    public interface IHlsVideoPlayerView : IVideoPlayerView
    {
    }
}
