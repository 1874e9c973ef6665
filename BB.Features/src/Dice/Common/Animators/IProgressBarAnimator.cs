/*
 * Declares an internal builder that returns a progress bar action for a collect points step, with
 * a bool for whether the rolls count changed.
 */
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using Monosyne.Actions;

namespace BB.Features.Dice.Common.Animators
{
    internal interface IProgressBarAnimator
    {
        AbstractAction GetProgressBarAction(
            IMinigameView minigameView,
            CollectPointsStepActionModel stepAction,
            bool rollsCountChanged);
    }
}
