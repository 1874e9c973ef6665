/*
 * Produces an action that increases a progress bar for a given non-null RewardModel.
 */
using BB.Features.Models.Rewards;
using JetBrains.Annotations;
using Monosyne.Actions;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal interface IProgressBarAnimator
    {
        AbstractAction GetIncreaseAction([NotNull] RewardModel reward);
    }
}
