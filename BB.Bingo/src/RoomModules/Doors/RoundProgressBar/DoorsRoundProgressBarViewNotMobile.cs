/*
 * Desktop in-round progress bar view. It locates its target placeholder, head and top animation
 * holders, fill bar and percent label by id, and offers either an instant or an animated progress
 * update. The last value and maximum are kept so an animated update can start the label from the
 * previous percent. Hit, win and show animations are switched by named states on the holders, with
 * no collapsed layout to consider.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Doors.RoundProgressBar
{
    internal class DoorsRoundProgressBarViewNotMobile : UiControl, IDoorsRoundProgressBarView
    {
        /// <summary>
        /// Animated updates take 500 ms here, shorter than the 1300 ms in the mobile view.
        /// </summary>
        private const int UpdateProgressTimeMs = 500;

        private readonly AbstractNode _targetNode;

        private readonly IControlComponentHolder _headAnimNode;
        private readonly IControlComponentHolder _topAnimNode;

        private readonly ProgressBarNode _progressBarNode;
        private readonly AbstractTextRendererNode _progressTextNode;

        /// <summary>
        /// Set by SetProgressStatic. SetProgressAnimatedAsync updates only _currentValue and reads
        /// _maxValue to compute percents, so the static call supplies the maximum.
        /// </summary>
        private int _currentValue;
        private int _maxValue;

        public DoorsRoundProgressBarViewNotMobile(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _targetNode = rootNode.FindById<AbstractNode>("target_ph");
            _headAnimNode = rootNode.FindById<IControlComponentHolder>("head");
            _topAnimNode = rootNode.FindById<IControlComponentHolder>("top");
            _progressBarNode = rootNode.FindById<ProgressBarNode>("progress_fill");
            _progressTextNode = rootNode.FindById<AbstractTextRendererNode>("progress_txt");
        }

        /// <summary>
        /// A single fixed target point, since this view has no collapsed layout.
        /// </summary>
        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        /// <summary>
        /// Writes bar and label immediately and records the pair as the starting point for the next
        /// animated update.
        /// </summary>
        public void SetProgressStatic(int value, int maxValue)
        {
            _currentValue = value;
            _maxValue = maxValue;
            _progressBarNode.Numeric.Max = maxValue;
            _progressBarNode.Numeric.Value = value;
            _progressTextNode.SetText(MathUtils.GetDisplayPercent(value, maxValue).ToString());
        }

        public Task SetProgressAnimatedAsync(int value)
        {
            // Bar and label animate side by side over the same duration. For example, with maximum
            // 10, moving from 4 to 7 animates the label from GetDisplayPercent(4, 10) to
            // GetDisplayPercent(7, 10).
            var action = new Parallel(new AbstractAction[]
            {
                new AnimateProgressBarValueAction(
                    _progressBarNode,
                    value,
                    UpdateProgressTimeMs,
                    MathHelper.LinearFloatInterpolationDelegate
                ),
                new AnimateTextLabelIntValueAction(_progressTextNode,
                    MathUtils.GetDisplayPercent(_currentValue, _maxValue), 
                    MathUtils.GetDisplayPercent(value, _maxValue),
                    UpdateProgressTimeMs, 
                    MathHelper.LinearIntInterpolationDelegate)
            });
            // Recorded before the animation ends, so the next update counts from this value even
            // if it arrives early.
            _currentValue = value;
            // Starts the combined action on the root node's frame pulse and returns its task for
            // the caller to await.
            return action.StartActionAsync(_rootNode.GetFramePulse());
        }

        public void PlayTargetAnimation()
        {
            // Switches the head holder to its hit state without waiting for the animation.
            _headAnimNode.ToState("hit");
        }

        public void PlayCompleteAnimation()
        {
            // The win state always plays on the top holder here, whatever the layout.
            _topAnimNode.ToState("win");
        }

        public void ShowAnimation()
        {
            // Unlike the mobile view, whose ShowAnimation is empty, this view plays a show state
            // on the head holder.
            _headAnimNode.ToState("show");
        }
    }
}
