/*
 * Lists the states a bingo player can be in. Undefined through Winning take the distinct values 0
 * to 22 in declaration order. Every member after them is an alias that reuses one of those values,
 * so InProgress, RoundStart and Play, for example, all compare equal to Playing.
 */
namespace BB.Features.BingoGame
{
    public enum BingoUserState
    {
        /// <summary>
        /// Undefined is 0, so an unset BingoUserState field reads as Undefined.
        /// </summary>
        Undefined,
        Inactive,
        Playing,
        Granted,
        Queued,
        GameOver,
        Buying,
        Gambling,
        JOIN_EVENT_FILTERING,
        JOIN_EVENT_PROCESSING,
        Joined,
        LOGGED,
        Lobby,
        MultiRoomLeft,
        OpenRound,
        PENDING_LOGIN,
        PRE_JOIN,
        PowerUp,
        Spinning,
        UserWon,
        WAITING_TO_START,
        WatchingInProgress,
        Winning,

        // Names the round code sets (BingoRoundModuleController, RoundCompletionController).
        Initial = Inactive,
        WaitToStart = Granted,
        Available = Playing,
        None = GameOver,

        // Older names of the same states, read by: RoundFreezeDetector
        InProgress = Playing,
        // BingoBallService
        PLAYING = Playing,
        // RoundTimerController
        IN_ROUND = Playing,
        // BingoRoomController
        RoundStart = Playing,
        /// <summary>
        /// RoundEnd, None, RoundCompletion and Finished all equal GameOver (5), so a switch can
        /// hold only one of these names as a case label.
        /// </summary>
        RoundEnd = GameOver,
        // StatsTableController
        UserPlayed = Playing,
        // TeamsRoomNotificationController
        InRound = Playing,
        // YouCanWinBoardController
        Play = Playing,
        CardsBought = Granted,
        // RoundModel.IsUserWaitStartRound
        WAITING_START = Granted,
        WAITING_FINISH = Queued,
        // PreGameRackTabsController
        WaitForStart = Granted,
        // RoundPlayersController
        BeforePurchase = Inactive,
        BeforeStart = Granted,
        // PreRoundBadgeControllerBase
        InPreRound = Inactive,
        // RoundCompletionController.SendRoundUpdate
        RoundCompletion = GameOver,
        // PowerUpRoundController, WaitRackControllerBase
        Finished = GameOver
    }
}
