/*
 * Drives a progress bar on a fixed 0 to 100 scale. The value is set directly or animated linearly
 * over a time proportional to the distance covered, with 4000 ms for the full range.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal class ChefProgressBarComponent : IChefProgressBarComponent, IChefProgressDisplay
    {
        public const int DefaultPercent = 0;
        public const int CompletedPercent = 100;
        private const int FullAnimationDurationMs = 4000;

        private readonly ProgressBarNode _progressNode;

        public ChefProgressBarComponent(ContainerNode root, string nodeId)
        {
            _progressNode = root.FindById<ProgressBarNode>(nodeId);
            // Min, Max and Value are set here so the bar starts empty on the percent scale.
            _progressNode.Numeric.Min = DefaultPercent;
            _progressNode.Numeric.Max = CompletedPercent;
            _progressNode.Numeric.Value = DefaultPercent;
        }

        /// <summary>
        /// The cast truncates a value read mid-animation, so 37.8 becomes 37.
        /// </summary>
        public int CurrentValue => (int)_progressNode.Numeric.Value;

        public int GetAnimationDurationMs(int startValue, int endValue)
        {
            // The 1f makes the division floating point. For example, 25 to 75 covers 50 of 100,
            // giving 4000 * 0.5 = 2000 ms, and equal values give 0.
            return (int)(FullAnimationDurationMs * (1f * Math.Abs(startValue - endValue) / CompletedPercent));
        }

        /// <summary>
        /// Returns the action without starting it; the caller picks the duration and starts the
        /// action.
        /// </summary>
        public AnimateProgressBarValueAction GetProgressAnimatedActionWithCustomDuration(int endValue, int duration)
        {
            return new AnimateProgressBarValueAction(
                _progressNode,
                endValue,
                duration,
                MathHelper.LinearFloatInterpolationDelegate);
        }

        public Task SetProgressAnimatedAsync(int endValue)
        {
            // Starts from the bar's current value, so a call made during another animation
            // measures the distance from wherever the bar is.
            var animatedAction = GetProgressAnimatedAction(CurrentValue, endValue);
            return animatedAction.StartActionAsync(_progressNode.GetFramePulse());
        }

        public void SetProgressImmediately(int value)
        {
            _progressNode.Numeric.Value = value;
        }

        private AnimateProgressBarValueAction GetProgressAnimatedAction(int startValue, int endValue)
        {
            var duration = GetAnimationDurationMs(startValue, endValue);
            return new AnimateProgressBarValueAction(
                _progressNode,
                endValue,
                duration,
                MathHelper.LinearFloatInterpolationDelegate);
        }
    }
}
