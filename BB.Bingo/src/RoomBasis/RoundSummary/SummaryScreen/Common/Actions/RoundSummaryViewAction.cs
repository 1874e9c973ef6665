/*
 * Base for actions that animate the round summary view: subclasses reach the view through View and
 * must supply their own Update.
 */
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal abstract class RoundSummaryViewAction : AbstractAction
    {
        protected readonly IRoundSummaryView View;

        protected abstract override bool Update(float elapsedtime, float lastupdatetime);

        protected RoundSummaryViewAction(IRoundSummaryView view)
        {
            View = view;
        }
    }
}
