/*
 * Builds, without running, an action that advances stars progress by an amount on a round summary
 * view.
 */
using BB.Features.Stars.Models;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Animators
{
    public interface IStarsProgressAnimator
    {
        AbstractAction GetAdvanceProgressAction(
            StarsProgressInfo info,
            int amount,
            IRoundSummaryView view);
    }
}
