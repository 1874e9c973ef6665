/*
 * Wires the ball panel into the duel flows. When the loading event arrives it registers steps on
 * the shared countdown, in-progress and finished builders. In countdown, it adds the panel
 * controller under the duel view's placeholder node and then raises the timer and lamp events that
 * this panel controller handles. In progress, it sets up the ball caller with the configured ball
 * interval and starts it. When finished, it stops the caller and removes the panel controller. The
 * only state kept between steps is the created panel controller, which the removal step needs.
 */
using System;
using System.Threading;
using BB.Commands;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.BallPanel.Events;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Controllers {
    internal class PvpBallPanelModuleController : PvpModuleController<IPvpBallPanelModuleInfoProvider> {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPvpDuelFlowBuilder _duelFlowBuilder;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpBallCaller _ballCaller;

        private PvpBallPanelController _ballPanelController;

        public PvpBallPanelModuleController(IPvpDuelEventBus duelEventBus,
                                            IPvpBallCaller ballCaller,
                                            IPvpAssetsLoader assetsLoader,
                                            ICreateControllerCommand createControllerCommand,
                                            IPvpBallPanelModuleInfoProvider infoProvider,
                                            IPvpDuelFlowBuilder duelFlowBuilder)
            : base(assetsLoader, infoProvider) {

            _duelEventBus = duelEventBus;
            _ballCaller = ballCaller;
            _createControllerCommand = createControllerCommand;
            _duelFlowBuilder = duelFlowBuilder;
        }

        /// <summary>
        /// The loading event is the only subscription; every flow step is registered from its
        /// handler.
        /// </summary>
        protected override IDisposable[] SubscribeForMessages() {
            return new IDisposable[] {
                    _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading),
            };
        }

        private void OnDuelLoading(PvpDuelLoadingEvent arg) {
            // Steps are attached to the shared builders with their phase priorities. The flow
            // context supplied when each step runs provides the duel view that AddBallPanel uses.
            _duelFlowBuilder.DuelCountdownFlowBuilder
            .WithVoid(AddBallPanel, PvpDuelCountdownFlowStepPriority.AddBallPanel)
            .WithVoid(StartRoundTimer, PvpDuelCountdownFlowStepPriority.StartRoundTimer)
            .WithVoid(TurnOnLampsOnBallPanel, PvpDuelCountdownFlowStepPriority.TurnOnLampsOnBallPanel);

            _duelFlowBuilder.DuelInProgressFlowBuilder
            .WithVoid(StartBallCaller, PvpDuelInProgressFlowStepPriority.StartBallCaller);

            _duelFlowBuilder.DuelFinishedFlowStepBuilder
            .WithVoid(StopBallCaller, PvpDuelFinishedFlowStepPriority.StopBallCaller)
            .WithVoid(RemoveBallPanel, PvpDuelFinishedFlowStepPriority.RemoveBallPanel);
        }

        private void StartRoundTimer(PvpDuelFlowContext context, CancellationToken token) {
            _duelEventBus.Raise(PvpStartDuelTimerEvent.Default);
        }

        private void StartBallCaller(PvpDuelFlowContext context, CancellationToken token) {
            // Setup must precede Start. This interval also caps the panel's ball animation time in
            // PvpBallPanelController.
            _ballCaller.Setup(InfoProvider.BallPanel.TimeBetweenBallsMs);
            _ballCaller.Start();
        }

        private void TurnOnLampsOnBallPanel(PvpDuelFlowContext context, CancellationToken token) {
            _duelEventBus.Raise(PvpTurnOnLampsOnBallPanelEvent.Default);
        }

        private void AddBallPanel(PvpDuelFlowContext context, CancellationToken token) {
            // The duel view must contain a container node named ball_caller_ph. The controller is
            // kept so that RemoveBallPanel can take it away when the duel finishes.
            _ballPanelController = _createControllerCommand.CreateAndAddController<PvpBallPanelController>(this, null, ViewContext, context.DuelView.GetNode<Monosyne.Scene.V3.ContainerNode>("ball_caller_ph"));
        }

        private void RemoveBallPanel(PvpDuelFlowContext context, CancellationToken token) {
            // Removes the panel controller created in the countdown phase, if one was created.
            this.RemoveIfNotNull(_ballPanelController);
        }

        private void StopBallCaller(PvpDuelFlowContext context, CancellationToken token) {
            // Stops the ball caller started in the in-progress phase.
            _ballCaller.Stop();
        }
    }
}
