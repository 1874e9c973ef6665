/*
 * Gems part of the round summary: SetValues takes a delta and a current total, and
 * GetIncreaseGemsAction returns the increase as an action.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.GemsCards.RoundSummary.Views
{
    public interface IGemsCardsSummaryView: IRoundSummaryPartialView
    {
        AbstractAction GetIncreaseGemsAction();

        void SetValues(int delta, int current);
    }
}
