/*
 * Base for a spinning wheel view. SetWedges places wedge views into numbered placeholders, turns
 * blur on and takes a blurred snapshot; on the first frame pulse the wheel turns blur and
 * every-frame redraw off. StartSpinAsync plays the start state and launches a loop that replays
 * the loop and static states. StopSpinAsync sets a shared flag, waits for the loop to finish its
 * current pass, rotates the content to the chosen wedge and plays the stop state. SetWedges has to
 * run before the first frame pulse, because that handler walks the wedge array.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    internal abstract class WheelViewBase : ContentView
    {
        private readonly ControlNode _redrawModeStates;
        private readonly ContainerNode _wheelContentNode;
        private readonly IControlComponentHolder _wheelStatesNode;

        private readonly IControlComponentHolder _blurredRedrawModeStates;
        private readonly IControlComponentHolder _dividersBlurStates;

        /// <summary>
        /// Set by StopSpinAsync and read by LoopSpin between passes, so a stop takes effect only
        /// after the running pass ends.
        /// </summary>
        private bool _needStopSpin;
        /// <summary>
        /// Created when a loop starts and completed when it exits; null means no spin was ever
        /// started, and StopSpinAsync then returns at once.
        /// </summary>
        private TaskCompletionSource<Unit> _loopTask;
        private IWedgeView[] _wedges;

        protected WheelViewBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ContainerNode wheelContentNode,
            IControlComponentHolder wheelStatesNode
        ) :
            base(rootNode, contentManager)
        {
            // The number of placeholders found here sets RequiredWedgesQuantity, which also
            // divides the angle and the duration of the stop rotation.
            WedgePlaceholders = rootNode.FindByIndexFormat<ContainerNode>("wedge_{0}_ph").ToArray();

            _redrawModeStates = rootNode.FindByIdAndVerify<ControlNode>("redraw_mode_states");

            _blurredRedrawModeStates = rootNode
                .FindByIdAndVerify<IControlComponentHolder>("blurred_redraw_mode_states");
            _dividersBlurStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dividers_blur_states");

            _wheelContentNode = wheelContentNode;
            _wheelStatesNode = wheelStatesNode;

            // Handled only once: the handler unsubscribes itself, and OnDispose unsubscribes in
            // case no pulse ever came.
            _redrawModeStates.FramePulse.FramePulsate += OnFirstFramePulsate;
        }

        private ContainerNode[] WedgePlaceholders { get; }

        public int RequiredWedgesQuantity => WedgePlaceholders.Length;


        /// <summary>
        /// The array needs at least as many entries as there are placeholders, or indexing throws;
        /// extra entries are not placed but still have their blur toggled.
        /// </summary>
        public void SetWedges(IWedgeView[] wedges)
        {
            for (var i = 0; i < WedgePlaceholders.Length; i++)
                WedgePlaceholders[i].AddChild(wedges[i]);
            _wedges = wedges;

            SwitchOnBlur();
            MakeBlurredWheelSnapshot();
        }

        public void SwitchOffRedrawMode()
        {
            _redrawModeStates.ToState("once");
        }

        public void SwitchOnRedrawMode()
        {
            _redrawModeStates.ToState("every_frame");
        }

        public virtual void Hide()
        {
            _wheelStatesNode.ToState("hidden");
        }


        /// <summary>
        /// LoopSpin is async void, so it returns to the caller at its first await and cannot be
        /// awaited; by then _loopTask is already set.
        /// </summary>
        public Task StartSpinAsync(CancellationToken token)
        {
            return new Flow(token, $"{nameof(WheelViewBase)}.{nameof(StartSpinAsync)}")
                .WithTask(() => _wheelStatesNode.ToStateAsync("start"))
                .WithVoid(() => LoopSpin(token))
                .Run();
        }

        public async Task StopSpinAsync(int wedgeNumber, CancellationToken token)
        {
            if (_loopTask == null)
                return;
            var stopSpinFlow = new Flow(token, $"{nameof(WheelViewBase)}.{nameof(StopSpinAsync)}")
                .WithTask(() =>
                {
                    _needStopSpin = true;
                    return _loopTask.Task;
                })
                .WithTask(() =>
                    GetRotateWheelToCorrectPositionAnimation(wedgeNumber)
                        .StartActionAsync(_wheelContentNode.GetFramePulse(), token))
                .WithTask(() => _wheelStatesNode.ToStateAsync("stop"));
            await stopSpinFlow.Run();
        }

        public virtual AbstractAction GetHideWheelAction()
        {
            return _wheelStatesNode.GetActionToChangeStateAndWait("hide");
        }

        public virtual AbstractAction GetShowWheelAction()
        {
            return _wheelStatesNode.GetActionToChangeStateAndWait("show");
        }

        protected override void OnDispose()
        {
            _redrawModeStates.FramePulse.FramePulsate -= OnFirstFramePulsate;
            base.OnDispose();
        }

        private void OnFirstFramePulsate(float obj)
        {
            _redrawModeStates.FramePulse.FramePulsate -= OnFirstFramePulsate;
            SwitchOffBlur();
            SwitchOffRedrawMode();
        }

        private async void LoopSpin(CancellationToken token)
        {
            var loopSpinFlow = new Flow(token, $"{nameof(WheelViewBase)}.{nameof(LoopSpin)}")
                .WithTask(() => _wheelStatesNode.ToStateAsync("loop"))
                .WithTask(() => _wheelStatesNode.ToStateAsync("static"));
            _loopTask = new TaskCompletionSource<Unit>();
            // Cancellation also ends the loop, and the task is then completed with a result, not
            // cancelled.
            while (!_needStopSpin && !token.IsCancellationRequested)
                await loopSpinFlow.Run();
            // _needStopSpin is reset once the loop ends, so a later StartSpinAsync on the same view
            // runs its loop passes again.
            _needStopSpin = false;
            _loopTask.SetResult(Unit.Nothing);
        }

        /// <summary>
        /// Wedge numbers are 1-based. With 8 placeholders and a loop state lasting 1600, wedge 3
        /// gives index 2, a duration of 1600 / 8 * 2 = 400 and an angle of 360 / 8 * 2 = 90, passed
        /// as -90. Wedge 1 gives 0 for both.
        /// </summary>
        private AbstractAction GetRotateWheelToCorrectPositionAnimation(int wedgeNumber)
        {
            var wedgeIndex = wedgeNumber - 1;

            var duration = _wheelStatesNode.FindStateDuration("loop") / RequiredWedgesQuantity * wedgeIndex;
            var toAngle = 360f / RequiredWedgesQuantity * wedgeIndex;
            return new RotateObjectAction(_wheelContentNode, -toAngle, duration, MathHelper.LinearInterpolation);
        }

        private void SwitchOnBlur()
        {
            foreach (var wedge in _wedges)
                wedge.SwitchOnBlur();
            _dividersBlurStates.ToState("on");
        }

        private void SwitchOffBlur()
        {
            foreach (var wedge in _wedges)
                wedge.SwitchOffBlur();
            _dividersBlurStates.ToState("off");
        }

        private void MakeBlurredWheelSnapshot()
        {
            _blurredRedrawModeStates.ToState("once");
        }
    }
}
