namespace BB.Features.BingoGame
{
    /// <summary>
    /// Phases of a bingo round; UNDEFINED comes first and is the default value.
    /// </summary>
    public enum BingoRoundState { UNDEFINED, INACTIVE, COUNT_DOWN, END_WAIT, IN_PROGRESS,
        Active, Aggregation, BINGO_EXIT, BallMoving, Bonus, Completed, Idle, NONE, PROCESSING_NEW_ROUND, Prize, ROUND_INTRO, ROUND_START, Reveal, Sleep, Summary, WAITING,
        // Names the round state machine sets (BingoRoundStateMachine, BingoRoundModuleController).
        COUNTDOWN = COUNT_DOWN, Running = IN_PROGRESS, Finished = END_WAIT,
        // Other names of the same phases, read by StatsTableController, RankLeaderBoardController,
        // ChatPanelTutorialController (InProgress), CardLayoutControllerBase, PreGameRack (Playing),
        // HeaderTableControllerBase (Started, BeforeStart, AfterFinish), YouCanWinBoardController
        // (Game, Waiting), Bingo90CardController (Complete).
        InProgress = IN_PROGRESS, Playing = IN_PROGRESS, Started = IN_PROGRESS, Game = IN_PROGRESS,
        Starting = COUNT_DOWN, BeforeStart = WAITING, Waiting = WAITING, AfterFinish = END_WAIT, Complete = Completed }
}
