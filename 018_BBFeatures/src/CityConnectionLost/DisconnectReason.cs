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
        InitializationFailed
    }
}
