/*
 * User states within a round; Undefined is 0, the default value.
 */
namespace BB.Bingo.Room.Round.UserStates
{
    public enum BingoUserState
    {
        Undefined,
        Inactive,
        Playing,
        Granted,
        Queued,
        GameOver,
    }
}
