namespace BB.Features.Video.Player
{
    public enum VideoPlayerType
    {
        Bink,
        Hls,
        // The player 014's explanation videos ask for.
        ExoPlayer
    }
}
