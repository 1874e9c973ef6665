namespace BB.Features.CityConnectionLost
{
    /// <summary>
    /// Why a city connection ended.
    /// </summary>
    public enum DisconnectReason
    {
        Server,
        TimeOut,
        NetworkLost,
        ConnectionLost,
        FiredFromDedicatedRoom,
        InitializationFailed,
        // The legacy map panel (BB.App Map/) shows these.
        StorageMigration,
        CityIsBusy,
        // The slots game (BB.App Games/) reports it.
        UnknownError,
        // BB.App's Facelift map panel: a bingo room message from the next round, and a room not found (code 109).
        BingoRoomMessageFromNextRound,
        RoomNotFound
    }
}
