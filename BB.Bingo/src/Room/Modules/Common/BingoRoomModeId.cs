namespace BB.Bingo.Room.Modules.Common
{
    /// <summary>
    /// The room's modes; a mode's name is the lifetime scope the room's shared providers live in
    /// (BffModule scopes its info provider to the "Bingo" scope the game opens).
    /// </summary>
    public enum BingoRoomModeId
    {
        Bingo
    }
}
