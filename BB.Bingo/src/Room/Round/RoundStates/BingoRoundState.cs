/*
 * Round phases; UNDEFINED comes first, so it is the default value (0).
 */
namespace BB.Bingo.Room.Round.RoundStates
{
    public enum BingoRoundState
    {
        UNDEFINED,
        INACTIVE,
        COUNT_DOWN,
        END_WAIT,
        IN_PROGRESS
    }
}
