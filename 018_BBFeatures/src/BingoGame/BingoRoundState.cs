namespace BB.Features.BingoGame
{
    /// <summary>
    /// Phases of a bingo round; UNDEFINED comes first and is the default value.
    /// </summary>
    public enum BingoRoundState { UNDEFINED, INACTIVE, COUNT_DOWN, END_WAIT, IN_PROGRESS,
        Active, AfterFinish, Aggregation, BINGO_EXIT, BallMoving, BeforeStart, Bonus, COUNTDOWN, Complete, Completed, Finished, Game, Idle, InProgress, NONE, None, PROCESSING_NEW_ROUND, Playing, Prize, ROUND_INTRO, ROUND_START, Reveal, Running, Sleep, Started, Starting, Summary, WAITING, Waiting }
}
