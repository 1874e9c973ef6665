/*
 * Drives the round progress area of the craft mini game. It holds the bar's value and the tier
 * views placed under the "progress_ph" placeholder. SetupRoundProgress adds the tier views and
 * sets the bar. UpdateRoundProgress clears the placeholder before rebuilding. The increase action
 * animates the bar between two values.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Craft.MiniGame.Views.Components
{
    internal class CraftProgressComponent : ICraftProgressComponent
    {
        public IReadOnlyList<ICraftTierProgressiveView> TierProgressiveViews { get; private set; }
        public IFramePulse FramePulse => _progressBar.FramePulse;
        
        private readonly ContainerNode _progressivePlaceholder;
        private readonly ProgressBarNode _progressBar;

        public CraftProgressComponent(AbstractNode rootNode)
        {
            _progressivePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("progress_ph");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
        }

        /// <summary>
        /// The old children are not removed here. Calling this twice without UpdateRoundProgress
        /// adds the tiers to the placeholder a second time.
        /// </summary>
        public void SetupRoundProgress(IReadOnlyList<ICraftTierProgressiveView> tiers, float progress)
        {
            TierProgressiveViews = tiers;

            tiers.ForEach(x => _progressivePlaceholder.AddChild(x));
            
            _progressBar.Numeric.Value = progress;
        }
        
        /// <summary>
        /// After the rebuild the bar is reset to 0. A caller that wants a filled bar runs the
        /// action from GetIncreaseProgressAction afterwards.
        /// </summary>
        public void UpdateRoundProgress(IReadOnlyList<ICraftTierProgressiveView> updatedTiers)
        {
            _progressivePlaceholder.RemoveAllChildren();
            
            SetupRoundProgress(updatedTiers, 0f);
        }

        /// <summary>
        /// The action is only built here, not run. For example, (0.2, 0.6, 500) moves the bar
        /// linearly from 0.2 to 0.6 over 500 ms once it is executed.
        /// </summary>
        public AbstractIntervalAction GetIncreaseProgressAction(float oldProgress, float newProgress, int durationMs)
        {
            return new AnimateProgressBarValueAction(_progressBar, newProgress, durationMs, MathHelper.LinearFloatInterpolationDelegate,
                startValue: oldProgress);
        }
    }
}
