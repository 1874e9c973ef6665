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
        GameOver,
        Available,
        BeforePurchase,
        BeforeStart,
        Buying,
        CardsBought,
        Finished,
        Gambling,
        IN_ROUND,
        InPreRound,
        InProgress,
        InRound,
        Initial,
        JOIN_EVENT_FILTERING,
        JOIN_EVENT_PROCESSING,
        Joined,
        LOGGED,
        Lobby,
        MultiRoomLeft,
        None,
        OpenRound,
        PENDING_LOGIN,
        PLAYING,
        PRE_JOIN,
        Play,
        PowerUp,
        RoundCompletion,
        RoundEnd,
        RoundStart,
        Spinning,
        UserPlayed,
        UserWon,
        WAITING_FINISH,
        WAITING_START,
        WAITING_TO_START,
        WaitForStart,
        WaitToStart,
        WatchingInProgress,
        Winning
    }
}
