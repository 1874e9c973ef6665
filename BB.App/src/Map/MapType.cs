namespace BB.App.Map
{
    /// <summary>
    /// Bingo is 0 and Slots is 1, set by declaration order.
    /// </summary>
    public enum MapType
    {
        Bingo,
        Slots,
        // The map of the tutorial (MapLobbyFlowController).
        Tutorial
    }
}
