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
        // The room's own places a save-up game opens from (014's room modules).
        Room = BingoRoom,
        BcsWidget = 4,
        BuyCardIndicator = 5,
        InGameMenuSaveUp = 6,
        Modifier = 7
    }
}
