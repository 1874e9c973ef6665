/*
 * Lists the kinds of idle view for the round: default or warning.
 */
namespace BB.Bingo.RoomModules.CatchToCollect.Round
{
    public enum CatchToCollectIdleViewType
    {
        Default,
        Warning
    }
}
