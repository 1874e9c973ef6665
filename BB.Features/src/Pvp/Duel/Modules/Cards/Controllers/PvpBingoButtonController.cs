/*
 * Shows the bingo button for the user's card and turns a click into a BingoCallRequested event.
 * The view is created asynchronously in OnStart, and only after it exists are the duel bus and
 * aggregator subscriptions made, since every handler uses the view. Input-state messages block and
 * unblock the button. Once a good bingo or a late bingo message arrives, the controller stops
 * unblocking it. OnStop undoes the subscriptions and detaches the view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpBingoButtonController : ControllerBase
    {
        private readonly IPvpCardViewsFactory    _cardViewsFactory;
        private readonly PvpEventAggregator      _eventAggregator;
        private readonly IPvpDuelEventBus        _duelEventBus;

        private IPvpBingoButtonView _buttonView;
        private IDisposable[]       _subscriptions;

        /// <summary>
        /// Set by OnBingoCalledAsync and OnLateBingoCalled and never cleared here, so after either
        /// fires the button stays blocked for the rest of this controller's life.
        /// </summary>
        private bool _ignoreUnblocking;

        public PvpBingoButtonController(IPvpCardViewsFactory cardViewsFactory, PvpEventAggregator eventAggregator, IPvpDuelEventBus duelEventBus)
        {
            _cardViewsFactory = cardViewsFactory;
            _eventAggregator  = eventAggregator;
            _duelEventBus     = duelEventBus;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() {}

        protected override async void OnStart()
        {
            var viewResult = await _cardViewsFactory.CreateBingoButtonViewAsync(this.StopToken);
            // A cancelled creation is reported as a bubbling error, and the controller is left
            // with no view and no subscriptions.
            if (viewResult.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005, "Bingo button creation failed"));
                return;
            }

            // The controller ended while the view was loading, so the finished view is released
            // instead of being attached.
            if (IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            _buttonView = viewResult.Result;
            Canvas.AddChild(_buttonView);

            _subscriptions = new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpLateBingoDto>(OnLateBingoCalled),
                _duelEventBus.SubscribeCallback<PvpUserInputStateChangedEvent>(OnUserInputStateChanged)
            };

            _eventAggregator.Duel.UserBlocked.Subscribe(OnUserBlockedAsync);
            _eventAggregator.Duel.GoodBingoCalled.Subscribe(OnBingoCalledAsync);

            _buttonView.Clicked += OnBingoButtonClicked;
        }

        protected override void OnStop()
        {
            _subscriptions.DisposeAll();

            _eventAggregator.Duel.UserBlocked.Unsubscribe(OnUserBlockedAsync);
            _eventAggregator.Duel.GoodBingoCalled.Unsubscribe(OnBingoCalledAsync);

            // The view is null if creation was cancelled or has not completed, so there is nothing
            // to detach.
            if (_buttonView != null)
            {
                _buttonView.Clicked -= OnBingoButtonClicked;
                Canvas.RemoveChild(_buttonView);
            }
        }

        protected override void OnDispose() {}

        private void OnUserInputStateChanged(PvpUserInputStateChangedEvent e)
        {
            if (e.IsBlocked)
            {
                _buttonView.BlockEvents();
                return;
            }

            // After a bingo call the unblocked state is ignored, which keeps the button blocked
            // with its overlay still shown.
            if (_ignoreUnblocking)
            {
                return;
            }

            _buttonView.UnblockEvents();
            _buttonView.HideBlockingOverlay();
        }

        private void OnBingoButtonClicked()
        {
            // Blocks at once so later clicks do nothing until an input-state message unblocks the
            // button and hides the overlay.
            _buttonView.BlockEvents();
            _buttonView.ShowBlockingOverlay();

            _eventAggregator.Duel.BingoCallRequested.Raise();
        }

        /// <summary>
        /// Only shows the overlay and leaves the button's event blocking as it was; the blocking
        /// type is ignored.
        /// </summary>
        private Task OnUserBlockedAsync(Communication.Models.UserBlockingType _)
        {
            _buttonView.ShowBlockingOverlay();
            return Task.CompletedTask;
        }

        private Task OnBingoCalledAsync()
        {
            _ignoreUnblocking = true;
            return Task.CompletedTask;
        }

        private void OnLateBingoCalled(PvpLateBingoDto _)
        {
            _ignoreUnblocking = true;
        }
    }
}
