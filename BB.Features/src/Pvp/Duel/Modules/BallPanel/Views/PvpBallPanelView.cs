/*
 * Renders the ball panel: a row of ball views that slide in one at a time, plus a round countdown.
 * Balls passed to PushBallAsync are queued and drained by a single async loop. The loop plays each
 * ball's appear animation, shifts the balls already shown by one slot and drops the oldest once
 * five are on screen. A timer callback each second subtracts the elapsed time, redraws the text,
 * turns on the end-round indication near the end and raises ZeroTimerReached once. Setup or
 * StartTimer must set the remaining time before the first tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BingoColumn;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Timer;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.IO;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Views {
    internal class PvpBallPanelView : UiControl, IPvpBallPanelView {
        private const int UpdateTimerIntervalMs = 1000;
        /// <summary>
        /// At most five balls stay on the panel; when a sixth arrives, the oldest is hidden and
        /// disposed.
        /// </summary>
        private const int MaxBallsCount = 5;
        private readonly IFramePulse _framePulse;
        private readonly ContainerNode _ballSize;
        private readonly ControlNode _ballsPlaceholder;
        private readonly ControlNode _ballSpacingNode;
        private readonly ControlNode _itemContainerStartNode;
        private readonly ControlNode _itemContainerEndNode;
        private readonly AbstractTextRendererNode _timerText;
        private readonly IControlComponentHolder _timerStates;
        private readonly IControlComponentHolder _endRoundIndicationStates;
        private readonly IControlComponentHolder _lampsStates;
        private readonly IControlComponentHolder _ballLampStates;
        private readonly IDisposable _timerSubscription;

        /// <summary>
        /// True while PushBallInternalAsync's loop runs, so later pushes only enqueue and that loop
        /// picks them up.
        /// </summary>
        private bool _ballsAnimationIsPlaying;
        private int _minimalTimeBetweenBallsMs;
        private int _endRoundIndicationThresholdSec;
        private TimeSpan _timeLeft;
        private bool _timerReached;
        
        /// <summary>
        /// Balls already shown, oldest first; this order gives the index that GetShiftAction
        /// checks.
        /// </summary>
        private readonly Queue<IPvpBallView> _pushedBalls = new Queue<IPvpBallView>(MaxBallsCount);
        private readonly Queue<IPvpBallView> _ballsToPush = new Queue<IPvpBallView>();

        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action ZeroTimerReached = () => { };

        public PvpBallPanelView(ContainerNode rootNode, IPvpTimer timer, IPvpDuelViewHolder<IPvpBallPanelView> viewHolder, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager) {
            viewHolder.SetView(this);

            _ballSize = rootNode.FindByIdAndVerify<ControlNode>("ball_size");
            _ballSpacingNode = rootNode.FindByIdAndVerify<ControlNode>("ball_spacing");
            _ballsPlaceholder = rootNode.FindByIdAndVerify<ControlNode>("balls_placeholder");
            _itemContainerStartNode = rootNode.FindByIdAndVerify<ControlNode>("item_container_start");
            _itemContainerEndNode = rootNode.FindByIdAndVerify<ControlNode>("item_container_end");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("round_timer_tf");
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("indication_states_static");
            _endRoundIndicationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("indication_states_anim");
            _lampsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lamps_states");
            _ballLampStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ball_lamp");
            _framePulse = rootNode.GetFramePulse();
            
            // Ticks each second from construction; a tick before Setup or StartTimer finds
            // _timeLeft still zero and fires ZeroTimerReached at once.
            _timerSubscription = timer.AddCallback(OnTimerTick, UpdateTimerIntervalMs);
        }

        public Task PushBallAsync(IPvpBallView ball, CancellationToken token) {
            _ballsToPush.Enqueue(ball);

            // Only the caller that starts the loop gets a task tracking it; later callers get a
            // completed task before their ball has animated.
            if (_ballsAnimationIsPlaying) {
                return Task.CompletedTask;
            }

            _ballsAnimationIsPlaying = true;

            return PushBallInternalAsync(token);
        }

        public void Setup(int minimalTimeBetweenBallsMs, int endRoundIndicationThresholdSec, TimeSpan roundDuration) {
            _timeLeft = roundDuration;
            _minimalTimeBetweenBallsMs = minimalTimeBetweenBallsMs;
            _endRoundIndicationThresholdSec = endRoundIndicationThresholdSec;
            // Shows the full round time, without indication, before any tick.
            UpdateTimer(roundDuration, false);
        }

        public void TurnOnLamps() {
            _lampsStates.ToState("turn_on");
        }

        private async Task PushBallInternalAsync(CancellationToken token) {
            while ((_ballsToPush.Count != 0) && !token.IsCancellationRequested) {
                var ball = _ballsToPush.Dequeue();
                
                // Stretches the ball horizontally to match the ball_size node before it is shown.
                ball.Scale(_ballSize, StretchMode.Morph, StretchDirection.Horizontal);

                _ballLampStates.ToState("light_on");

                _ballsPlaceholder.AddChild(ball);
                var showAction = ball.GetShowAction();

                // The new ball slides from the start marker to the end marker over exactly the
                // appear animation's duration.
                var shiftSourceAction = new MoveFromToPositionAction(ball.Content,
                        _itemContainerStartNode.TransformModel.Position,
                        _itemContainerEndNode.TransformModel.Position)
                    .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                    .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                    .WithDuration(showAction.DurationInMilliseconds);

                // ToArray builds every shift action before any runs, so the Dequeue in
                // GetShiftAction's cleanup cannot disturb this enumeration.
                var shiftAll = _pushedBalls
                    .Select((ballView, index) => {
                        return GetShiftAction(showAction.DurationInMilliseconds, ballView, index);
                    }).ToArray();

                // The EmptyIntervalAction pads each step to at least _minimalTimeBetweenBallsMs;
                // with a 400 ms appear animation and a 1000 ms minimum, the next ball starts after
                // 1000 ms.
                await new Parallel(shiftSourceAction, showAction, new Parallel(shiftAll),
                    new EmptyIntervalAction(_minimalTimeBetweenBallsMs)).StartActionAsync(_framePulse, token);

                if (token.IsCancellationRequested) {
                    return;
                }
                
                // The ball is enqueued only after its own animation, so it is first shifted on the
                // next push.
                _pushedBalls.Enqueue(ball);
            }

            _ballsAnimationIsPlaying = false;
        }

        /// <summary>
        /// Resets the remaining time without redrawing; the text changes on the next tick.
        /// </summary>
        public void StartTimer(TimeSpan duelDuration) {
            _timeLeft = duelDuration;
        }
        
        protected override void OnDispose() {
            _timerSubscription.DisposeIfNotNull();
            base.OnDispose();
        }

        private AbstractAction GetShiftAction(float moveDurationMs, IPvpBallView ball, int index) {
            // One slot is a ball width plus a spacing width, and each shown ball moves by it along
            // x.
            var offset = new Vector2D(_ballSize.BoundingRect.Width + _ballSpacingNode.BoundingRect.Width, 0);

            var shiftAction = new MoveFromToPositionAction(ball.Content, ball.Content.TransformModel.Position,
                    ball.Content.TransformModel.Position + offset)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(moveDurationMs);

            // With five balls shown, the oldest (index 0) hides while shifting, then is dequeued
            // and disposed; the new ball is enqueued afterwards, so the count stays at five.
            if ((_pushedBalls.Count == MaxBallsCount) && (index == 0)) {
                return new Sequence(new Parallel(ball.GetHideAction(), shiftAction), new FuncAction(() => {
                    _pushedBalls.Dequeue();
                    _ballsPlaceholder.RemoveChild(ball, ComponentRemoveMode.Dispose);
                }, immediate: true));
            }
            
            return shiftAction;
        }

        private bool OnTimerTick(int timeFromStartMs, int deltaTimeMs) {
            // Once zero is reached the countdown stops updating, and the text keeps its last
            // value.
            if (_timerReached) {
                return true;
            }
            
            _timeLeft -= TimeSpan.FromMilliseconds(deltaTimeMs);
            
            // Fires once: with 1000 ms ticks and 3 s left, the third tick brings _timeLeft to zero
            // and raises the event.
            if (_timeLeft <= TimeSpan.Zero && !_timerReached) {
                _timerReached = true;
                ZeroTimerReached();
                UpdateTimer(_timeLeft, true);
            }

            // With a threshold of 5, the indication starts once 5 s or less remain; UpdateTimer
            // never switches it off again.
            var withIndication = _timeLeft.TotalSeconds <= _endRoundIndicationThresholdSec;
            UpdateTimer(_timeLeft, withIndication);
            
            return true;
        }
        
        private void UpdateTimer(TimeSpan timeLeft, bool withIndication) {
            if (withIndication) {
                _timerStates.ToState("indication");
                _endRoundIndicationStates.ToState("anim");
            }
            
            _timerText.SetText(timeLeft.ToShortCountdown(true));
        }
    }
}
