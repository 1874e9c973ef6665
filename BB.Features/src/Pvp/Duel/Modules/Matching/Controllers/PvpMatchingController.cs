/*
 * Runs the matching screen of a duel by reacting to three duel bus events: show the screen, play
 * the found-opponent sequence, or show opponent not found. The show handler creates the view and
 * stores it in _matchingView. The other two handlers use that view, then remove it from the canvas
 * and clear the field, so they expect the show handler to have run first. An overlay is held
 * during the finish sequence, and OnStop disposes the subscriptions, any remaining view and any
 * overlay.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Components;
using Monosyne.Utils;
using Core.Utils;
using BB.Assets;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Commands;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Matching.Events;
using BB.Features.Pvp.Duel.Modules.Matching.Factories;
using BB.Features.Pvp.Duel.Modules.Matching.Views;
using BB.Features.Pvp.Logging;
using BB.Features.Utils.TimeServices.Server;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Matching.Controllers
{
    internal class PvpMatchingController : ControllerBase
    {
        private readonly IPvpDuelEventLogger _eventLogger;
        private readonly IPvpMatchingViewsFactory _matchingViewsFactory;
        private readonly IPvpSetupUserProfileCommand _setupUserProfileCommand;
        private readonly IPvpDataContext _context;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IServerTimeProvider _serverTimeProvider;
        private readonly PvpEventAggregator _eventAggregator;

        /// <summary>
        /// Set by ShowMatchingScreenAsync and cleared by DisposeView, so null means no view is on
        /// the canvas.
        /// </summary>
        private IPvpMatchingView _matchingView;
        /// <summary>
        /// Invisible overlay held during the finish sequence; RemoveOverlay disposes it and clears
        /// the field.
        /// </summary>
        private IDisposable _overlay;
        private IDisposable[] _subscriptions;

        public PvpMatchingController(
            IPvpMatchingViewsFactory matchingViewsFactory,
            IPvpSetupUserProfileCommand setupUserProfileCommand,
            IPvpDuelEventLogger eventLogger,
            IPvpDataContext context,
            IOverlayFactory overlayFactory,
            IPvpDuelEventBus duelEventBus,
            IServerTimeProvider serverTimeProvider,
            PvpEventAggregator eventAggregator)
        {
            _matchingViewsFactory = matchingViewsFactory;
            _setupUserProfileCommand = setupUserProfileCommand;
            _eventLogger = eventLogger;
            _context = context;
            _overlayFactory = overlayFactory;
            _duelEventBus = duelEventBus;
            _serverTimeProvider = serverTimeProvider;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;


        protected override void OnInitialize()
        {
            
        }
        
        protected override void OnStart()
        {
            _subscriptions = new IDisposable[]
            {
                _duelEventBus.SubscribeAsyncCallback<PvpShowMatchingRequestedEvent>(ShowMatchingScreenAsync),
                _duelEventBus.SubscribeAsyncCallback<PvpFinishMatchingRequestedEvent>(FinishMatchingAsync),
                _duelEventBus.SubscribeAsyncCallback<PvpShowOpponentNotFoundRequestedEvent>(ShowOpponentNotFoundAsync)
            };
        }

        protected override void OnStop()
        {
            _subscriptions.DisposeAll();
            
            // The view is null if it was never created or DisposeView already removed it, so the
            // handler is detached only when a view remains.
            if(_matchingView != null)
            {
                _matchingView.CloseButtonClicked -= OnCloseButtonClicked;
                Canvas.RemoveChild(_matchingView, ComponentRemoveMode.WithOwnerDispose);
            }
            _overlay.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
        }

        private async Task ShowMatchingScreenAsync(PvpShowMatchingRequestedEvent a)
        {
            var viewResult = await _matchingViewsFactory.CreateMatchingViewAsync(_context.Event.CurrentDuel.Multiplier, StopToken);
            // A cancelled creation is reported upward as an error event, and nothing else is set
            // up.
            if (viewResult.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005,"Failed to create matching view"));
                return;
            }
            // The controller may have stopped while the view was loading. In that case the created
            // view is disposed instead of being added to a dead controller's canvas.
            if (IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }
            
            _matchingView = viewResult.Result;
            _setupUserProfileCommand.Execute(_context.Event.User, _matchingView.UserProfile);
            // Detached again in OnStop when the view still exists.
            _matchingView.CloseButtonClicked += OnCloseButtonClicked;
            Canvas.AddChild(_matchingView);
            
            await _matchingView.StartFindingOpponentAsync(_context.Event.CurrentDuel.IsRealDuel);
        }

        private async Task FinishMatchingAsync(PvpFinishMatchingRequestedEvent a)
        {
            // Computed before the flow starts. For example, a multiplier with two non-credit
            // winner rewards gives true, and an empty list gives false.
            var hasRewards = _context.Event.CurrentDuel.Multiplier.WinnerRewardsWithoutCredits.Count > 0;
            
            // The steps run in this order: overlay on, opponent profile filled, opponent-found
            // animation, multiplier and rewards only when ShowDuelRewards is set, countdown or
            // hide, then overlay off. The view is removed after the flow.
            await new global::Core.Utils.Flow(StopToken, "PvpMatchingController.FinishMatchingAsync")
                .WithVoid(() =>
                {
                    _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay);
                })
                .WithVoid(() => _setupUserProfileCommand.Execute(
                        _context.Event.CurrentDuel.Opponent, _matchingView.OpponentProfile))
                .WithTask(() => _matchingView.FindOpponentAsync(_context.Event.CurrentDuel.IsRealDuel, StopToken))
                .WithVoid(() => _matchingView.ShowMultiplier(), () => _context.Event.CurrentDuel.ShowDuelRewards)
                .WithTask(() => _matchingView.Multiplier.ShowRewardsAsync(hasRewards, StopToken), 
                        () => _context.Event.CurrentDuel.ShowDuelRewards)
                .WithTask(() => HideMatchingViewAsync(StopToken))
                .WithVoid(RemoveOverlay)
                .Run();
            
            DisposeView();
        }
        
        private Task ShowOpponentNotFoundAsync(PvpShowOpponentNotFoundRequestedEvent e)
        {
            // The view task starts here, before the flow, so the not-found animation runs while
            // the lobby request is raised, and the flow then awaits it. Any status other than
            // MatchingTimeout skips the animation with a completed task.
            Task showViewTask = e.MatchingStatus == PvpDuelMatchingStatus.MatchingTimeout 
                    ? _matchingView.ShowOpponentNotFoundAsync(StopToken) : Task.CompletedTask;

            return new global::Core.Utils.Flow(StopToken, "PvpMatchingController.ShowOpponentNotFoundAsync")
                .WithTask(() => _eventAggregator.OpenLobbyRequested.RaiseAsync())    
                .WithTask(() => showViewTask)    
                .WithVoid(DisposeView)
                .Run();
        }

        private Task HideMatchingViewAsync(CancellationToken token)
        {
            _eventLogger.LogMatchingHideState(_context.Event.CurrentDuel.ServerDuelStartTime, _serverTimeProvider.Now);
            
            // Example: if the duel starts 3 seconds after the current server time, the view counts
            // down to the start. Once the start time has passed, it only hides the multiplier.
            return (_context.Event.CurrentDuel.ServerDuelStartTime > _serverTimeProvider.Now)
                    ? _matchingView.ShowCountdownAsync(_context.Event.CurrentDuel.ShowDuelRewards,
                        _context.Event.CurrentDuel.ServerDuelStartTime, token)
                    : _matchingView.HideMultiplierAsync();
        }

        private void RemoveOverlay() 
        {
            _overlay.DisposeIfNotNull();
            _overlay = null;
        }

        private void DisposeView()
        {
            // Removal with owner dispose releases the view, and nulling the field keeps OnStop
            // from removing it again.
            Canvas.RemoveChild(_matchingView, ComponentRemoveMode.WithOwnerDispose);
            _matchingView = null;
        }

        /// <summary>
        /// Handles a user close during matching by hiding the button and raising
        /// PvpMatchingForceQuitEvent. What quitting does is left to that event's subscribers.
        /// </summary>
        private void OnCloseButtonClicked()
        {
            _matchingView.HideCloseButton();
            _duelEventBus.Raise(PvpMatchingForceQuitEvent.Default);
        }
    }
}
