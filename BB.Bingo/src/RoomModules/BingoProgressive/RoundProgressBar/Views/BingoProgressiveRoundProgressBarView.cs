/*
 * A progress bar that fills by one step per bingo. SetMode derives the bar maximum and the step
 * size from animation durations in the "modes" holder. PlayStepAnimationAsync plays the mode's
 * state and animates the bar value at the same time, and finishes when both the "end_anim" content
 * event and the value animation are done. The "stop_bg" content event cancels the value animation
 * of the current step.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views
{
    using BB.Assets;
    using BB.Bingo.Room.Common.Promo;
    using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Actions;
    using BB.MonosyneExt.Utils;
    using Monosyne;
    using Monosyne.Actions;
    using Monosyne.Assets;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;
    using System.Threading;
    using System.Threading.Tasks;

    internal class BingoProgressiveRoundProgressBarView : UiControl, IBingoProgressiveRoundProgressBarView
    {
        private readonly AbstractNode _targetNode;
        private readonly ProgressBarNode _progressBarNode;
        /// <summary>
        /// _progressStates and modesHolder are both looked up by the id "modes". One is used for
        /// state changes, the other for content events.
        /// </summary>
        private readonly IControlComponentHolder _progressStates;


        private int _modesAmount;
        private int _currentMode;

        private int _stepProgressValue;
        private int _currentProgressValue;
        /// <summary>
        /// Null before the first step. Each step creates a new one, and the "end_anim" event
        /// completes it.
        /// </summary>
        private TaskCompletionSource<Unit> _stepAnimationTaskSource;
        /// <summary>
        /// Replaced at the start of each step. The "stop_bg" event cancels whichever one is
        /// current.
        /// </summary>
        private CancellationTokenSource _stopBackTokenSource = new CancellationTokenSource();

        public BingoProgressiveRoundProgressBarView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _targetNode = rootNode.FindById<AbstractNode>("target_ph");
            _progressStates = rootNode.FindById<IControlComponentHolder>("modes");

            var modesHolder = rootNode.FindById<ContainerNode>("modes");
            _progressBarNode = rootNode.FindById<ProgressBarNode>("background");

            modesHolder.AddEventHandler("stop_bg", e => _stopBackTokenSource.Cancel());
            modesHolder.AddEventHandler("end_anim", e => _stepAnimationTaskSource.SetResult(Unit.Nothing));
        }

        /// <summary>
        /// World position of the "target_ph" node, where the controller ends the item flight.
        /// </summary>
        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        /// <summary>
        /// Resets the accumulated progress to zero, so calling it again restarts the bar.
        /// </summary>
        public void SetMode(int current, int total)
        {
            _modesAmount = total;
            _currentMode = current;
            CalculateProgressMaxValue();
        }

        /// <summary>
        /// A call while the previous step's "end_anim" is still pending returns immediately,
        /// without adding progress.
        /// </summary>
        public async Task PlayStepAnimationAsync()
        {
            if (_stepAnimationTaskSource != null && !_stepAnimationTaskSource.Task.IsCompleted)
            {
                return;
            }
            _progressStates.ToState("static");
            // The value is advanced before the animation starts, so the animation targets the new
            // total.
            _currentProgressValue += _stepProgressValue;
            _stopBackTokenSource = new CancellationTokenSource();
            _stepAnimationTaskSource = new TaskCompletionSource<Unit>();
            _progressStates.ToState($"play_mode_{_currentMode}");
            await Task.WhenAll(_stepAnimationTaskSource.Task,
                               new AnimateProgressBarValueAction(_progressBarNode,
                                                                 _currentProgressValue,
                                                                 _stepProgressValue,
                                                                 MathHelper.LinearFloatInterpolationDelegate)
                               .StartActionAsync(_progressBarNode.FramePulse, _stopBackTokenSource.Token));
        }

        /// <summary>
        /// The step is the duration of the current mode's "play_mode_N" action, truncated to int.
        /// The maximum is the "play_mode_3" duration times the mode count. For example, if
        /// "play_mode_3" lasts 40 and there are 4 modes, the maximum is 160, and a mode whose
        /// action lasts 20 fills the bar after 8 steps.
        /// </summary>
        private void CalculateProgressMaxValue()
        {
            _currentProgressValue = 0;
            _stepProgressValue = (int)ActionUtils.FindActionDuration(_progressStates, $"play_mode_{_currentMode}");
            var totalProgressValue = ActionUtils.FindActionDuration(_progressStates, "play_mode_3") * _modesAmount;
            _progressBarNode.Numeric.Max = totalProgressValue;
        }
        /// <summary>
        /// Returns false with a null view when the content has no "promo" node. Otherwise it wraps
        /// that node in a new PromoTimerComponent.
        /// </summary>
        public bool TryGetPromoTimerView(out IPromoTimerView view)
        {
            var promoNode = Content.FindById<ContainerNode>("promo");
            if (promoNode != null)
            {
                view = new PromoTimerComponent(promoNode);
                return true;
            }
            view = null;
            return false;
        }
        /// <summary>
        /// True only when the content contains a "promotimer_ph" node.
        /// </summary>
        public bool TryGetPromoTimerHolder(out ContainerNode holder)
        {
            holder = Content.FindById<ContainerNode>("promotimer_ph");
            return holder != null;
        }
    }
}
