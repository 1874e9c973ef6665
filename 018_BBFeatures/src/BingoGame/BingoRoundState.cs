namespace BB.Features.BingoGame
{
    /// <summary>
    /// Phases of a bingo round; UNDEFINED comes first and is the default value.
    /// </summary>
    public enum BingoRoundState { UNDEFINED, INACTIVE, COUNT_DOWN, END_WAIT, IN_PROGRESS }
}
