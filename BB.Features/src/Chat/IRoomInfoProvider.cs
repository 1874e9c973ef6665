namespace BB.Features.Chat
{
    /// <summary>
    /// Room data used for moderation requests.
    /// </summary>
    public interface IRoomInfoProvider
    {
        int    PlayersCount { get; }
        int    RoomId       { get; }
        string RoomName     { get; }
        string GameId       { get; }
    }
}
