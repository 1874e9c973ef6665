/*
 * Wraps the "progress_mode2" progress bar node so its maximum and value can be set directly or
 * changed by a timed linear animation.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public class HammerRoundBarProgressRackComponent : IHammerRoundBarProgressRackComponent
    {
        /// <summary>
        /// Length of each animated change in milliseconds, used by SetProgressAnimatedAsync.
        /// </summary>
        public const int UpdateProgressDurationMs = 1_000;

        private const string ProgressBarNodeId = "progress_mode2";

        private readonly ProgressBarNode _progressBarNode;
        private readonly ContainerNode _rootNode;

        public HammerRoundBarProgressRackComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            _progressBarNode = rootNode.FindById<ProgressBarNode>(ProgressBarNodeId);
        }

        public void SetMaxValue(int value)
        {
            _progressBarNode.Numeric.Max = value;
        }

        public Task SetProgressAnimatedAsync(int fromValue, int toValue)
        {
            // Runs a linear animation of the bar toward toValue over UpdateProgressDurationMs,
            // driven by the root node's frame pulse; the returned task is the one from
            // StartActionAsync.
            return _progressBarNode.StartActionAsync(
                new AnimateProgressBarValueAction(
                    _progressBarNode,
                    toValue,
                    UpdateProgressDurationMs,
                    MathHelper.LinearFloatInterpolationDelegate),
                _rootNode.GetFramePulse());
        }

        public void SetProgress(int toValue)
        {
            // Sets the value at once with no animation, as the mobile view does while collapsed.
            _progressBarNode.Numeric.Value = toValue;
        }
    }
}
