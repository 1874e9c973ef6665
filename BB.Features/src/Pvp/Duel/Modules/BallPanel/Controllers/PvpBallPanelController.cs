/*
 * Drives the ball panel view during a duel. On start it loads the theme config into the shared
 * info provider, creates and sets up the panel, and adds it to the canvas. Only then does it
 * subscribe to the duel bus events that start the round timer, light the lamps and push each
 * called ball. The panel's zero-timer signal is republished on the duel bus. Stopping detaches
 * that handler, removes the view and disposes the subscriptions. A creation that is cancelled, or
 * a controller that died meanwhile, is bubbled up as a ball panel error.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.BallPanel.Events;
using BB.Features.Pvp.Duel.Modules.BallPanel.Views;
using BB.Features.Utils.TimeServices.Server;
using BB.MonosyneExt;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Controllers {
    internal class PvpBallPanelController : ControllerBase {
        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpBallPanelViewsFactory _viewsFactory;
        private readonly IPvpDataContext _context;
        private readonly IPvpBallPanelModuleInfoProvider _infoProvider;
        private readonly IServerTimeProvider _serverTimeProvider;
        private readonly IPvpDuelEventBus _duelEventBus;

        private IPvpBallPanelView _ballPanelView;

        private IDisposable[] _subscriptions;

        public PvpBallPanelController(PvpEventAggregator eventAggregator,
                                      IPvpBallPanelViewsFactory viewsFactory,
                                      IPvpDataContext context,
                                      IPvpBallPanelModuleInfoProvider infoProvider,
                                      IServerTimeProvider serverTimeProvider,
                                      IPvpDuelEventBus duelEventBus) {
            _eventAggregator = eventAggregator;
            _viewsFactory = viewsFactory;
            _context = context;
            _infoProvider = infoProvider;
            _serverTimeProvider = serverTimeProvider;
            _duelEventBus = duelEventBus;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() {
        }

        /// <summary>
        /// Runs as async void, so the caller never awaits it. The controller can be stopped during
        /// either await, which is why liveness is checked after each one.
        /// </summary>
        protected override async void OnStart() {
            // Must finish before the panel is created, because CreateBallPanelAsync reads the
            // timing thresholds from this config.
            _infoProvider.Config = await _viewsFactory.LoadConfigAsync(_context.Event.ThemeName, StopToken);

            // Dying during the config load ends start quietly, with no error event.
            if (IsControllerDead) {
                return;
            }

            var creationResult = await CreateBallPanelAsync();

            // A failed or late panel creation is reported upward rather than leaving the duel
            // without a panel.
            if (creationResult.IsCancelled || IsControllerDead) {
                DispatchBubblingEvent(new PvpErrorEvent(PvpErrorCode.BallPanelCannotBeCreated, "Failed to create ball panel"));
                return;
            }

            // Subscribing only after the view exists lets the handlers use _ballPanelView without
            // null checks. Events raised before this point are simply not received.
            _subscriptions = new[] {
                    _duelEventBus.SubscribeCallback<PvpStartDuelTimerEvent>(OnStartDuelTimer),
                    _duelEventBus.SubscribeCallback<PvpTurnOnLampsOnBallPanelEvent>(OnTurnOnLamps),
                    _duelEventBus.SubscribeCallback<PvpBallPushedEvent>(OnBallPushed),
            };
        }

        protected override void OnStop() {
            // The view is null if the controller stops before creation finishes, so there is
            // nothing to detach.
            if (_ballPanelView != null) {
                _ballPanelView.ZeroTimerReached -= RaiseZeroTimeReachEvent;
                Canvas.RemoveChild(_ballPanelView);
            }

            _subscriptions.DisposeAll();
        }

        protected override void OnDispose() {
        }

        /// <summary>
        /// Each pushed ball loads a themed view for that ball number and then pushes it into the
        /// panel.
        /// </summary>
        private async void OnBallPushed(PvpBallPushedEvent e) {
            var result = await _viewsFactory.CreateBallViewAsync(_context.Event.ThemeName, e.BallNumber, StopToken);

            if (result.IsCancelled || IsControllerDead) {
                // A result that finished loading but can no longer be used is discarded here
                // before the error is reported.
                result.DisposeIfCompleted();
                DispatchBubblingEvent(new PvpErrorEvent(PvpErrorCode.BallPanelCannotBeCreated, "Failed to create ball view"));
                return;
            }

            var ballView = result.Result;

            await _ballPanelView.PushBallAsync(ballView, StopToken);
        }

        private async Task<IOperationResult> CreateBallPanelAsync() {
            var result = await _viewsFactory.CreateBallPanelViewAsync(_context.Event.ThemeName, StopToken);

            if (result.IsCancelled || IsControllerDead) {
                result.DisposeIfCompleted();
                return OperationResult.Cancelled;
            }

            _ballPanelView = result.Result;
            // The animation never outlasts the gap between balls. For example, a 3000 ms ball
            // interval and a 1200 ms fast-mode value give 1200; with 800 and 1200 it gives 800.
            int animationTime = Math.Min(_infoProvider.BallPanel.TimeBetweenBallsMs, _infoProvider.Config.TimeBetweenBallsDuringFastModeMs);
            _ballPanelView.Setup(animationTime, _infoProvider.Config.EndRoundIndicationThresholdSec, _infoProvider.RoundDuration);
            // Removed again in OnStop; the handler forwards the panel's signal to the duel bus.
            _ballPanelView.ZeroTimerReached += RaiseZeroTimeReachEvent;
            Canvas.AddChild(_ballPanelView);

            return OperationResult.Completed;
        }

        private void RaiseZeroTimeReachEvent() {
            _duelEventBus.Raise(PvpBallPanelZeroTimerReachedEvent.Default);
        }

        private void OnStartDuelTimer(PvpStartDuelTimerEvent _) {
            // Remaining round time is start time minus now plus round duration. For example, a
            // start 10 s ago with a 60 s round gives 50 s; a start still in the future gives more
            // than the round duration.
            var progress = _context.Event.CurrentDuel.ServerDuelStartTime - _serverTimeProvider.Now + _infoProvider.RoundDuration;
            _ballPanelView.StartTimer(progress);
        }

        private void OnTurnOnLamps(PvpTurnOnLampsOnBallPanelEvent _) {
            _ballPanelView.TurnOnLamps();
        }
    }
}
