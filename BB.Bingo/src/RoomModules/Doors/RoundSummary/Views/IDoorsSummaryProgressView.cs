/*
 * Summary progress part set up from a maximum and a start value, which returns actions for rising
 * to an end value and for the win, for the caller to run.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Doors.RoundSummary.Views
{
    public interface IDoorsSummaryProgressView : IRoundSummaryPartialView
    {
        void Initialize(int maxValue, int startValue);
        AbstractAction GetIncreaseAction(int endValue);
        AbstractAction GetWinAction();
    }
}
