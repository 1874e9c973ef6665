/*
 * Holds one settable awaitable hook for each stamp card step: checkmark, progress bar, bar
 * completion, congratulations popup, milestone flight and milestone rewards.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Animator
{
    internal interface IChefSpecialDishStampCardAnimationProvider
    {
        Func<Task> PlayCheckmarkAnimation { get; set; }

        Func<Task> PlayProgressBarAnimation { get; set; }

        Func<Task> PlayProgressBarCompletionAnimation { get; set; }

        Func<Task> ShowCongratulationPopup { get; set; }

        Func<Task> PlayMilestoneFlyingAnimation { get; set; }

        Func<Task> ShowMilestoneRewards { get; set; }
    }
}
