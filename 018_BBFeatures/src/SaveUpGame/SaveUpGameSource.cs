namespace BB.Features.SaveUpGame
{
    /// <summary>
    /// Where a mini-game was opened from. 0 means unknown.
    /// </summary>
    public enum SaveUpGameSource
    {
        Unknown = 0,
        FeaturedDock = 1,
        BingoRoom = 2,
        DeepLink = 3,
        // The pick crab balance widget's click in the room: a source of its own.
        UserClick = 4
    }
}
