namespace BB.Features.Pvp.Common
{
    /// <summary>
    /// Unknown is 0, so an unset source reads as Unknown.
    /// </summary>
    public enum PvpOpenSource
    {
        Unknown = 0,
        FeaturedDock = 1,
        BingoRoom = 2,
        DeepLink = 3,
        // BB.Bingo's pre-round balance widget in the room.
        RoomWidget = 4,
    }
}
