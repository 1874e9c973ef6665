/*
 * Base class for the progress bar elements. It finds the progress bar node by id and exposes its
 * numeric value as Position. It also builds a linear animation of that value, which the milestone
 * views inherit.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Actions.Interval;
using BB.MonosyneExt.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements
{
    internal abstract class RetentionProgressElementView : UiControl, IRetentionProgressElementView
    {
        protected readonly ProgressBarNode ProgressBarNode;

        protected RetentionProgressElementView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            ProgressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_value");
        }

        /// <summary>
        /// Reads and writes ProgressBarNode.Numeric.Value directly, so setting Position moves the
        /// bar at once, with no animation.
        /// </summary>
        public float Position
        {
            get => ProgressBarNode.Numeric.Value;
            set => ProgressBarNode.Numeric.Value = value;
        }

        /// <summary>
        /// Builds a linear interpolation toward position over durationMs. A null startPosition is
        /// passed through as the action's startValue. The action is returned without being started.
        /// </summary>
        public AbstractIntervalAction GetProgressAnimation(float position, int durationMs, float? startPosition = null)
        {
            return new AnimateProgressBarValueAction(ProgressBarNode, position, durationMs, MathHelper.LinearInterpolation, 
                startValue: startPosition);
        }
    }
}
