namespace BB.Features.Video.Player
{
    public enum VideoPlayerType
    {
        Bink,
        Hls
    }
}
