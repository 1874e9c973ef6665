/*
 * Contract for a Pyramid progress panel in the round summary: SetProgress applies a percent value
 * at once, while the Get methods return actions for the caller to run.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary.Views
{
    public interface IPyramidSummaryProgressView : IRoundSummaryPartialView
    {
        void SetProgress(int currentProgressPercentValue);
        AbstractAction GetIncreaseAction(int endPercentValue);
        AbstractAction GetHighlightAction();
        AbstractAction GetWinAction();
    }
}
