/*
 * Drives the spin phase of the big-win wheels. OnInitialize creates one child wheel controller per
 * model wheel, and HandleEvent then answers two events. A blink event runs a random flicker over
 * the wheels that lands on the active ones. A stop event flies a particle effect from the stopped
 * wheel to a left or right end point. Both run through HandleAsyncEvent with the event's callback,
 * and after every await IsControllerAlive is checked so a controller that stopped mid-animation
 * does no more work.
 */
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Sounds;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.BigWinWheels.Views;
using Monosyne;
using Monosyne.Actions;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    internal class BigWinWheelsSpinController : ControllerWithResultBase
    {
        /// <summary>
        /// Wait passed to GameTimer.Wait for each blink phase. A non-final iteration waits twice,
        /// once lit and once dimmed, and the final one waits once.
        /// </summary>
        private const int BlinkDuration = 75;
        /// <summary>
        /// The count is drawn with Next(Min, Max + 1) because Next's upper bound is exclusive, so
        /// it falls in 10 to 15 inclusive.
        /// </summary>
        private const int MinBlinkIterationsCount = 10;
        private const int MaxBlinkIterationsCount = 15;

        private readonly BigWinWheelsSpinControllerParams _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IBigWinWheelsSoundModel _bigWinWheelsSoundModel;
        private readonly Commands.ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// Child controllers indexed like Model.Wheels and View.WheelContainers; null until
        /// OnInitialize fills it.
        /// </summary>
        private BigWinWheelController[] _wheels;

        public BigWinWheelsSpinController(BigWinWheelsSpinControllerParams parameters, IUiFactory slotViewsFactory,
            IBigWinWheelsSoundModel bigWinWheelsSoundModel,
            Commands.ICreateControllerCommand createControllerCommand) {
            _parameters = parameters;
            _uiFactory = slotViewsFactory;
            _bigWinWheelsSoundModel = bigWinWheelsSoundModel;
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize() {
            // Each child gets its index and an active flag, true when its index is in
            // ActiveWheelIndexes. It is hosted in the view container of the same index, so
            // WheelContainers needs at least as many entries as Wheels.
            _wheels = new BigWinWheelController[_parameters.Model.Wheels.Length];
            for (var i = 0; i < _parameters.Model.Wheels.Length; i++) {
                var wheelParams = new BigWinWheelControllerParams {
                    Index = i,
                    IsActive = _parameters.Model.ActiveWheelIndexes.Any(index => i == index)
                };
                _wheels[i] = _createControllerCommand.CreateAndAddController<BigWinWheelController,
                    BigWinWheelControllerParams>(this, wheelParams,
                    canvas: _parameters.View.WheelContainers[i]);
            }
        }

        protected override void OnStart() {
        }

        protected override bool HandleEvent(IEvent e) {
            if (e is BigWinWheelsProcessStopEvent processStopEvent) {
                HandleAsyncEvent(processStopEvent.Callback, ev =>
                    PlayAfterStopAnimationAsync(processStopEvent.Index, processStopEvent.Prize));
                return true;
            }

            if (e is BigWinWheelsBlinkEvent blinkEvent) {
                HandleAsyncEvent(blinkEvent.Callback, ev => BlinkWheelsAsync(blinkEvent.ActiveWheels));
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop() {
        }

        protected override void OnDispose() {
        }

        /// <summary>
        /// With every wheel active there is no flicker: all wheels are undimmed and highlighted at
        /// once. The check compares only counts.
        /// </summary>
        private async Task BlinkWheelsAsync(int[] activeWheels) {
            if (activeWheels.Length == _wheels.Length) {
                foreach (var wheelController in _wheels) {
                    wheelController.DispatchDivingEvent(new BigWinWheelToggleDimEvent(false));
                    wheelController.DispatchDivingEvent(new BigWinWheelsHighlightSectorsEvent());
                }

                return;
            }

            List<int> indexes = Enumerable.Range(0, _wheels.Length).ToList();
            int count = _parameters.View.Content.Game.Random.Next(MinBlinkIterationsCount, MaxBlinkIterationsCount + 1);
            for (var i = 0; i < count; i++) {
                bool isLast = i == count - 1;

                // A fresh copy per iteration, with each pick removed, keeps picks distinct within
                // one iteration. For example, 5 wheels with 2 active light 2 different random
                // wheels per step.
                var sortedIndexes = indexes.ToList();
                var blinkIndexes = new List<int>();
                foreach (var index in activeWheels) {
                    // On the last iteration the picks are the real active wheels, so the flicker
                    // always ends on them.
                    if (isLast) {
                        blinkIndexes.Add(index);
                        sortedIndexes.Remove(index);
                    }
                    else {
                        var rndIndex = sortedIndexes[_parameters.View.Content.Game.Random.Next(sortedIndexes.Count)];
                        blinkIndexes.Add(rndIndex);
                        sortedIndexes.Remove(rndIndex);
                    }
                }

                foreach (var wheelIndex in blinkIndexes) {
                    _wheels[wheelIndex].DispatchDivingEvent(new BigWinWheelToggleDimEvent(false));
                }

                IFramePulse framePulse = _parameters.View.Content.GetFramePulse();
                await GameTimer.Wait(BlinkDuration, framePulse);
                // After each wait, the method quits if the controller is no longer alive, so
                // nothing is dispatched to its wheels after it stops.
                if (!IsControllerAlive)
                    return;

                // Non-final steps dim the picked wheels again before the next step; the last step
                // leaves the active wheels lit.
                if (!isLast) {
                    foreach (var wheelIndex in blinkIndexes) {
                        _wheels[wheelIndex].DispatchDivingEvent(new BigWinWheelToggleDimEvent(true));
                    }

                    await GameTimer.Wait(BlinkDuration, framePulse);
                    if (!IsControllerAlive)
                        return;
                }
                else {
                    // Wheels outside activeWheels show bet-more, then every wheel highlights
                    // sectors.
                    foreach (var wheelIndex in indexes.Except(activeWheels)) {
                        _wheels[wheelIndex].DispatchDivingEvent(new BigWinWheelsToggleBetMoreEvent(true));
                    }

                    foreach (var wheelController in _wheels) {
                        wheelController.DispatchDivingEvent(new BigWinWheelsHighlightSectorsEvent());
                    }
                }
            }
        }

        /// <summary>
        /// Locked prizes get no effect. Item prizes send particles to the left end point, then play
        /// the left animation and the reward sound. Other prizes go to the right end point and play
        /// only the right animation. Each point is mapped to world space through its parent, so
        /// start and end share one space.
        /// </summary>
        private async Task PlayAfterStopAnimationAsync(int wheelIndex, SectorPrize prize) {
            if (prize.IsLocked) {
                return;
            }

            ContainerNode pointView = _parameters.View.WheelParticlePoints[wheelIndex];
            Vector2D start = pointView.Parent.CalculateLocalToWorld(pointView.TransformModel.Position);

            if (prize.HasItem) {
                await ShowParticlesAsync(start, _parameters.View.LeftParticlesEndPoint.Parent.CalculateLocalToWorld(_parameters.View.LeftParticlesEndPoint.TransformModel.Position));
                if (!IsControllerAlive)
                    return;
                _parameters.View.AnimateLeftParticles();
                _bigWinWheelsSoundModel.GetBigWinWheelsRewardSound().Play(restart: true);
            }
            else {
                await ShowParticlesAsync(start, _parameters.View.RightParticlesEndPoint.Parent.CalculateLocalToWorld(_parameters.View.RightParticlesEndPoint.TransformModel.Position));
                if (!IsControllerAlive)
                    return;
                _parameters.View.AnimateRightParticles();
            }
        }

        /// <summary>
        /// Creates a particles view, moves its content along a cubic Bezier over the view's own
        /// Duration, then hides and removes it. cp1 lies three quarters along X and a quarter along
        /// Y, and cp2 the reverse, which bows the path. For example, start (0,0) and end (400,200)
        /// give cp1 (300,50) and cp2 (100,150).
        /// </summary>
        private async Task ShowParticlesAsync(Vector2D start, Vector2D end) {
            IBigWinWheelsParticlesView particles = _uiFactory.Create<IBigWinWheelsParticlesView>(true);
            _parameters.View.ParticlesContainer.AddChild(particles);
            particles.Show();
            Vector2D vector = (end - start);
            var cp1 = new Vector2D(start.X + 3f * vector.X / 4, start.Y + vector.Y / 4);
            var cp2 = new Vector2D(start.X + vector.X / 4, start.Y + 3f * vector.Y / 4);
            await new CubicBezierMoveAction(particles.Content, particles.Duration, start, cp1, cp2, end)
                .StartActionAsync(_parameters.View.Content.GetFramePulse());
            particles.Hide();
            _parameters.View.ParticlesContainer.RemoveChild(particles);
        }
    }
}
