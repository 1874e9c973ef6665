/*
 * Tier progress display for a craft round. It is set up with tiers and an initial float progress,
 * updated with new tiers, and exposes a frame pulse.
 */
namespace BB.Features.Craft.MiniGame.Views.Components
{
    using System.Collections.Generic;
    using Monosyne;
    using Monosyne.Actions.Interval;

    internal interface ICraftProgressComponent
    {
        IReadOnlyList<ICraftTierProgressiveView> TierProgressiveViews { get; }
        
        IFramePulse FramePulse { get; }

        void SetupRoundProgress(IReadOnlyList<ICraftTierProgressiveView> tiers, float progress);

        void UpdateRoundProgress(IReadOnlyList<ICraftTierProgressiveView> updatedTiers);

        /// <summary>
        /// Returns an interval action that runs progress from oldProgress to newProgress over
        /// durationMs milliseconds; running it is left to the caller.
        /// </summary>
        AbstractIntervalAction GetIncreaseProgressAction(float oldProgress, float newProgress, int durationMs);
    }
}
