/*
 * Drives a segmented progress bar and its numeric label inside a duel layout node.
 * Setup(ContainerNode) must run first: it resolves the bar, its two state holders, the text node
 * and the frame pulse that every animation runs on, and the other members dereference those
 * fields. Setup(int, float) then sets the range. UpdateValue plays the segment and label-increment
 * animations while jumping the bar value. AnimateToCurrentValueAsync tweens the bar towards a
 * target that is re-read while the tween runs.
 */
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Layout;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using XLog;



namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    internal class PvpPowerupBarComponent : IPvpPowerupBarComponent
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PvpPowerupBarComponent));

        private readonly string _containerNodeId;
        private IControlComponentHolder _segmentStates;
        private IControlComponentHolder _indicationTextStates;
        private ProgressBarNode _progressBar;
        private AbstractTextRendererNode _indicationTextNode;

        public PvpPowerupBarComponent(string containerNodeId)
        {
            _containerNodeId = containerNodeId;
        }

        public IFramePulse FramePulse { get; private set; }

        public AbstractNode Content => _progressBar;

        public void Setup(ContainerNode duelRootNode)
        {
            // The container is looked up by the id given to the constructor, so the same class can
            // serve several bar instances in one duel layout.
            var container = duelRootNode.FindByIdAndVerify<AbstractNode>(_containerNodeId);
            _progressBar = container.FindByIdAndVerify<ProgressBarNode>("pus_progress_bar");

            _indicationTextStates = _progressBar.FindByIdAndVerify<IControlComponentHolder>("progress_value_cont");
            _segmentStates = _progressBar.FindByIdAndVerify<IControlComponentHolder>("bar_animation");

            _indicationTextNode = _progressBar.FindByIdAndVerify<AbstractTextRendererNode>("value_tf");

            FramePulse = _progressBar.GetFramePulse();
        }

        public void Setup(int maxValue, float currentValue)
        {
            // The minimum is always 0; the current value is placed within the given maximum
            // without any clamping here.
            _progressBar.Numeric.SetValues(0, currentValue, maxValue);
        }

        public void UpdateValue(int roundValue, float value)
        {
            // The segment state name comes from the rounded value: 0 selects "empty" and 3 selects
            // "segment3".
            var completeTask = _segmentStates.ChangeStateAndWait(roundValue == 0
                ? "empty"
                : $"segment{roundValue}");


            // The segment animation and the label sequence run side by side. Inside the sequence
            // the text changes only after start_increment completes, so the new number appears
            // mid-animation, and end_increment follows. The action is started and not awaited, so
            // the method returns before the animations finish.
            new Parallel(
                    completeTask,
                    new Sequence(
                        _indicationTextStates.ChangeStateAndWait("start_increment"),
                        new FuncAction(() => _indicationTextNode.SetText(roundValue.ToString()), true),
                        _indicationTextStates.ChangeStateAndWait("end_increment")
                    ))
                .StartAction(FramePulse);

            // The bar value jumps at once rather than animating, and it is ignored if it exceeds
            // the bar maximum.
            SetValue(value);

            Log.Info($"{nameof(UpdateValue)} ({_containerNodeId}): {roundValue}, {value}");
        }

        public void SetCurrentValue(float currentValue)
        {
            // The label shows the truncated integer, so 4.7 is displayed as 4, while the bar
            // receives 4.7 unless that is above the maximum.
            SetValue(currentValue);
            _indicationTextNode.SetText(((int)currentValue).ToString());
        }

        public Task AnimateToCurrentValueAsync(System.Func<float> getCurrentValueFunc)
        {
            // The tween starts at the bar's present value and heads for the callback's value at
            // start, over the duration of the animate_to_current state.
            var progressBarAction = new InterpolateIntervalAction<float>();
            var action = progressBarAction
                .WithValues(_progressBar.Numeric.Value, getCurrentValueFunc())
                .WithInterpolateFunction(MathHelper.LinearFloatInterpolationDelegate)
                .WithDuration(_segmentStates.FindStateDuration("animate_to_current"))
                .WithAction(value =>
                {
                    SetValue(value);
                    // On every step the end value is refreshed from the callback, so the tween
                    // follows a target that moves while it runs; the returned task completes with
                    // the action.
                    progressBarAction.EndValue = getCurrentValueFunc();
                });

            return action.StartActionAsync(FramePulse);
        }

        private void SetValue(float newValue)
        {
            // Values above Max are dropped, not clamped: with Max 5, a value of 6 leaves the bar
            // where it was. Values below the minimum are passed through unchecked.
            if (newValue <= _progressBar.Numeric.Max)
            {
                _progressBar.Numeric.Value = newValue;
            }
        }
    }
}
