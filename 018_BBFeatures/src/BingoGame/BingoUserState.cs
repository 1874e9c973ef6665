namespace BB.Features.BingoGame
{
    /// <summary>
    /// State of the user in the current round; Undefined is the default value.
    /// </summary>
    public enum BingoUserState
    {
        Undefined,
        Inactive,
        Playing,
        Granted,
        Queued,
        GameOver
    }
}
