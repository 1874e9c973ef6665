/*
 * Extends the progress display with the current int value, a duration in milliseconds between a
 * start and an end value, and a progress action built with an explicit duration.
 */
using BB.MonosyneExt.Actions;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal interface IChefProgressBarComponent : IChefProgressDisplay
    {
        int CurrentValue { get; }
        
        int GetAnimationDurationMs(int startValue, int endValue);

        AnimateProgressBarValueAction GetProgressAnimatedActionWithCustomDuration(int endValue, int duration);
    }
}
