/*
 * Widget view that also accepts another widget view to hold inside it.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    internal interface IBingoProgressivePreRoundProgressWidgetHolderView : IBingoProgressivePreRoundProgressWidgetView
    {
        void SetWidgetView(IBingoProgressivePreRoundProgressWidgetView view);
    }
}
