/*
 * Shows the PvP lobby and turns its two buttons into requests on the shared PvP event aggregator.
 * OnStart awaits the view factory and then hooks the button events and adds the view to Canvas.
 * OnStop unhooks the events and removes the view but keeps the reference, and OnDispose then
 * disposes it. Because OnStart awaits, the controller can be stopped or killed before the view
 * arrives, so the view is checked after the await.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Lobby.Factories;
using BB.Features.Pvp.Lobby.Views;
using Core;
using Monosyne.Components;
using PvpCoreEventAggregator = BB.Features.Pvp.Core.PvpEventAggregator;

namespace BB.Features.Pvp.Lobby
{
    class PvpLobbyController : ControllerBase
    {
        private readonly IPvpLobbyViewsFactory _lobbyViewsFactory;
        private readonly PvpCoreEventAggregator _eventAggregator;
        
        /// <summary>
        /// Null until the factory result arrives in OnStart, and again after OnDispose or a late
        /// arrival; OnStop and OnDispose both test for null.
        /// </summary>
        private IPvpLobbyView _lobbyView;

        public PvpLobbyController(
            IPvpLobbyViewsFactory lobbyViewsFactory,
            PvpCoreEventAggregator eventAggregator)
        {
            _lobbyViewsFactory = lobbyViewsFactory;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            IOperationResult<IPvpLobbyView> lobbyViewResult = await _lobbyViewsFactory.CreateLobbyViewAsync(StopToken);
            // Only cancellation is checked; on cancel an error event bubbles up and no view is
            // kept, so OnStop and OnDispose see null.
            if (lobbyViewResult.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005, "Failed to create lobby view"));
                return;
            }
            _lobbyView = lobbyViewResult.Result;
            // The controller can die while the await is pending; a view arriving that late is
            // disposed and cleared at once, so it is never hooked up or added to Canvas.
            if (IsControllerDead)
            {
                _lobbyView.Dispose();
                _lobbyView = null;
                return;
            }
            
            _lobbyView.CloseButtonClicked += OnCloseButtonClicked;
            _lobbyView.FindOpponentButtonClicked += OnFindOpponentButtonClicked;
            
            Canvas.AddChild(_lobbyView);
        }

        /// <summary>
        /// The reference is kept here on purpose so OnDispose can still dispose the view after it
        /// has been removed.
        /// </summary>
        protected override void OnStop()
        {
            if (_lobbyView != null)
            {
                _lobbyView.CloseButtonClicked -= OnCloseButtonClicked;
                _lobbyView.FindOpponentButtonClicked -= OnFindOpponentButtonClicked;
                
                Canvas.RemoveChild(_lobbyView);
            }
        }

        protected override void OnDispose()
        {
            if (_lobbyView != null)
            {
                _lobbyView.Dispose();
                _lobbyView = null;
            }
        }

        private void OnCloseButtonClicked()
        {
            _eventAggregator.CloseMinigameRequested.Raise();
        }
        
        /// <summary>
        /// The arena index from the view goes to StartDuelRequested unchanged.
        /// </summary>
        private void OnFindOpponentButtonClicked(int arenaIndex)
        {
            _eventAggregator.StartDuelRequested.Raise(arenaIndex);
        }
    }
}
