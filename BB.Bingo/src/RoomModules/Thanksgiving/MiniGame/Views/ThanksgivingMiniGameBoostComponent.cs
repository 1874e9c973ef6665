/*
 * Drives the boost widget of the Thanksgiving mini game: a timer label, an idle/disabled state,
 * and an apply animation that counts a number up on a separate counter node.
 * ShowBoostApplyAnimationAsync starts the "enabled_applying" transition on the boost node and,
 * alongside it, a flow that waits for the "startCounter" node event before playing the counter.
 * That event is relayed through the private CounterStartRequested event, which the apply method
 * turns into a task. The flying corns view is attached later through the FlyingCornsView setter
 * and placed under the boost node's "particles" container.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameBoostComponent
        : IThanksgivingMiniGameBoostComponent
    {
        /// <summary>
        /// Holds the "boost" ControlNode through its states interface; _boostTimerTextNode and
        /// _flyingCornsContainer are found under the same node.
        /// </summary>
        private readonly IControlComponentHolder _boostStates;
        private readonly AbstractTextRendererNode _boostTimerTextNode;

        private readonly IControlComponentHolder _boostCounterStates;
        private readonly AbstractTextRendererNode _boostCounterTextNode;
        /// <summary>
        /// Length of the counter's "count" state, read once in the constructor and reused as the
        /// length of the number animation.
        /// </summary>
        private readonly float _boostCounterAnimationDurationMs;

        private readonly ContainerNode _flyingCornsContainer;

        private readonly IFramePulse _framePulse;

        private IThanksgivingMiniGameBoosterFlyingCornsView _flyingCornsView;

        public ThanksgivingMiniGameBoostComponent(
            ContainerNode rootNode)
        {
            ControlNode boostNode = rootNode.FindById<ControlNode>("boost");
            _boostStates = boostNode;
            _boostTimerTextNode = boostNode.FindById<AbstractTextRendererNode>("timer_txt");
            // Starts the label at zero time so something is shown before the first SetTime call.
            _boostTimerTextNode.SetText(TimeFormatter.ToShortDescriptionString(TimeSpan.Zero));

            // Relays the node's "startCounter" event to CounterStartRequested, which is the only
            // signal the counter flow waits for.
            boostNode.AddEventHandler(
                "startCounter",
                _ => CounterStartRequested());

            ControlNode counterNode = rootNode.FindById<ControlNode>("boost_counter");
            _boostCounterStates = counterNode;
            _boostCounterTextNode = counterNode.FindById<AbstractTextRendererNode>("count_boost_txt");
            // Ties the count-up length to the "count" state, so the digits and that state's
            // visuals last equally long.
            _boostCounterAnimationDurationMs = _boostCounterStates.FindStateDuration("count");

            _flyingCornsContainer = boostNode.FindById<ContainerNode>("particles");

            _framePulse = rootNode.GetFramePulse();
        }

        /// <summary>
        /// Starts with an empty handler so raising it from the node event never meets a null
        /// delegate.
        /// </summary>
        private event Action CounterStartRequested = () => { };

        /// <summary>
        /// The returned task completes only once both the "enabled_applying" transition and the
        /// whole counter flow have completed.
        /// </summary>
        public Task ShowBoostApplyAnimationAsync(int value, CancellationToken cancellationToken)
        {
            // Built from CounterStartRequested's add and remove accessors and created before the
            // "enabled_applying" transition is requested, so the wait is set up ahead of the
            // animation that raises "startCounter".
            Task waitCounterStartTask = TaskUtils.FromEventSafe(
                a => CounterStartRequested += a,
                a => CounterStartRequested -= a,
                cancellationToken);

            return Task.WhenAll(
                _boostStates.ToStateAsync("enabled_applying"),
                ShowBoostCounterAnimationAsync(value, waitCounterStartTask, cancellationToken));
        }

        public void SetTime(TimeSpan timeSpan)
        {
            _boostTimerTextNode.SetText(TimeFormatter.ToShortDescriptionString(timeSpan));
        }

        public void SetExpireState() { }

        public void SetActivateState() { }

        public void SetExpiredState() { }

        public void SetActivatedState() { }

        public IThanksgivingMiniGameBoosterFlyingCornsView FlyingCornsView
        {
            get => _flyingCornsView;

            // Each assignment stores the view and also adds it as a child of the "particles"
            // container.
            set
            {
                _flyingCornsView = value;
                _flyingCornsContainer.AddChild(value);
            }
        }

        /// <summary>
        /// True selects "enabled_idle" and false selects "disabled" on the boost node.
        /// </summary>
        public void SetBoostState(bool isBoosterActive)
        {
            if (isBoosterActive)
            {
                SetEnabledState();
            }
            else
            {
                SetDisabledState();
            }
        }

        private void SetDisabledState()
        {
            _boostStates.ToState("disabled");
        }

        private void SetEnabledState()
        {
            _boostStates.ToState("enabled_idle");
        }

        /// <summary>
        /// Counts the counter label from 0 up to value once the start signal arrives; for example,
        /// with value 5 and a 1000 ms "count" state, the label steps through 0 to 5 over about 1000
        /// ms.
        /// </summary>
        private Task ShowBoostCounterAnimationAsync(
            int value,
            Task waitForStartCounterEventTask,
            CancellationToken cancellationToken)
        {
            AnimateTextLabelIntValueAction counterAction = new AnimateTextLabelIntValueAction(
                _boostCounterTextNode,
                0,
                value,
                _boostCounterAnimationDurationMs,
                MathHelper.LinearIntInterpolationDelegate);

            // Steps are chained in this order: wait for the start signal, switch to "count", run
            // the number animation on the frame pulse, then await "count_finish".
            Flow flow = new Flow(cancellationToken, "ThanksgivingMiniGame ApplyBoostAnimationFlow")
                .WithTask(() => waitForStartCounterEventTask)
                .WithVoid(() => _boostCounterStates.ToState("count"))
                .WithTask(() => counterAction.StartActionAsync(_framePulse, cancellationToken))
                .WithTask(() => _boostCounterStates.ToStateAsync("count_finish"));

            return flow.Run();
        }
    }
}
