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
        UserClick = 4,
        // The room's own places a save-up game opens from (BB.Bingo's room modules).
        Room = BingoRoom,
        BcsWidget = 5,
        BuyCardIndicator = 6,
        InGameMenuSaveUp = 7,
        Modifier = 8,
        // The names BB.Bingo's Dice widgets open the game from: the pre-round widget in the room (InGame)
        // and the event's top widget, a dock item (DynamicDock).
        InGame = BingoRoom,
        DynamicDock = FeaturedDock,
        // The coloring room badge's name of the room it opens the game from.
        RoomEvent = BingoRoom
    }
}
