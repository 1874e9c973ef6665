namespace BB.Features.Video.Player
{
    public enum VideoPlayerType
    {
        Bink,
        Hls,
        // The player BB.Bingo's explanation videos ask for.
        ExoPlayer
    }
}
