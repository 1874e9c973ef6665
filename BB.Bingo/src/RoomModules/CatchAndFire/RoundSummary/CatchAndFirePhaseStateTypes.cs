/*
 * Lists the phase states for which a summary phase view can be created.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary
{
    internal enum CatchAndFirePhaseStateTypes
    {
        Path,
        FinalFinished,
        FinalNotFinished
    }
}
