/*
 * Declares a credits increase animation that is returned as an interval action over a popup view.
 * The amount, duration and delay are ints, and the signature gives them no units.
 */
using BB.Features.Dice.Common.Views;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Common.Animators
{
    public interface IDiceCreditsAnimator
    {
        AbstractIntervalAction GetIncreaseCreditsAction(
            ICreditsAnimationPopupView view,
            int amount,
            int duration,
            int delay);
    }
}
