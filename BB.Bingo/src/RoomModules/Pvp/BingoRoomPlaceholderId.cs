namespace BB.Bingo.RoomModules.Pvp
{
    /// <summary>
    /// Layers of the room's over-card-selection placeholder (the purchase rack holds layers 0 and 1)
    /// that room modules put their badges on. The PvP buy-card indicator sits on the first one, as the
    /// other modules' indicators do.
    /// </summary>
    internal static class BingoRoomPlaceholderId
    {
        public const int PvpModule = 0;
    }
}
