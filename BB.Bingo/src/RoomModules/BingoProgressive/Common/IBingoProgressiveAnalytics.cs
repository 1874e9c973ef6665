/*
 * A single analytics call about the milestones trail bar widget opening.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal interface IBingoProgressiveAnalytics
    {
        void SendOpeningMilestonesTrailBarWidget();
    }
}
