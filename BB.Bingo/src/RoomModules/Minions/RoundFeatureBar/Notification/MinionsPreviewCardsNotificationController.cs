/*
 * Shows a temporary notification on a card's preview when a creature is released on that card
 * while the card itself is not visible and no scroll is running. At most one notification is shown
 * per controller at a time. It is created, attached to the preview view, played until its show
 * animation ends or the animation token is cancelled (by a bingo on this card or by a scroll
 * change), and then hidden and removed.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Communication.Services;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Controllers;
using BB.Utils;
using Core;
using Core.Events;
using Core.Utils;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Notification
{
    internal class MinionsPreviewCardsNotificationController : ControllerBase
    {
        private readonly IMinionsCommunicationService _minionsCommunicationService;
        private readonly IScrollStatusService _scrollStatusService;
        private readonly IMinionsViewsFactory _minionsViewsFactory;
        private readonly IBingoCard _card;
        private readonly IMinionsPreviewCardView _previewCardView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        
        private IMinionsPreviewCardNotificationView _notificationView;
        /// <summary>
        /// Built from StopToken and cancelled to cut the current notification short; OnStop
        /// disposes it.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _animationTokenSource;
        /// <summary>
        /// Set before the asynchronous view creation starts, so a second release that arrives while
        /// the first notification is being made is ignored.
        /// </summary>
        private bool _isNotificationViewActive;

        
        public MinionsPreviewCardsNotificationController(
            IMinionsCommunicationService minionsCommunicationService,
            IScrollStatusService scrollStatusService,
            IMinionsViewsFactory minionsViewsFactory,
            Parameters parameters,
            BingoEventAggregator bingoEventAggregator)
        {
            _minionsCommunicationService = minionsCommunicationService;
            _scrollStatusService = scrollStatusService;
            _minionsViewsFactory = minionsViewsFactory;
            _bingoEventAggregator = bingoEventAggregator;
            
            _card = parameters.Card;
            _previewCardView = parameters.PreviewCardView;
        }
        
        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _animationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);
            _minionsCommunicationService.CreatureReleased.SubscribeWithReplay(OnCreatureReleased);
            _scrollStatusService.ScrollStatusChanged += OnScrollStatusChanged;
            _bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBingoCalled);
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnBingoCalled);
            _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnBingoCalled);
        }

        protected override void OnStop()
        {
            _minionsCommunicationService.CreatureReleased.Unsubscribe(OnCreatureReleased);
            _scrollStatusService.ScrollStatusChanged -= OnScrollStatusChanged;
            _bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBingoCalled);
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnBingoCalled);
            _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnBingoCalled);
            _animationTokenSource.Dispose();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Cancels only while a notification exists, so a bingo with nothing shown has no effect on
        /// the token.
        /// </summary>
        private void OnBingoCalled(BingoCallResultDataModel model)
        {
            if (model.cardId == _card.Id && _notificationView != null)
            {
                _animationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// A scroll starting always cancels. Any scroll change, including a stop, also cancels
        /// while a notification is on screen.
        /// </summary>
        private void OnScrollStatusChanged(bool isScrollRunning)
        {
            if(isScrollRunning || _notificationView != null)
            {
                _animationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Skips releases for other cards, a notification already in progress, a running scroll,
        /// and a card whose own view is visible, where the release shows on the card itself.
        /// </summary>
        private async void OnCreatureReleased(MinionsReleaseModel model)
        {
            if (_card.Id != model.CardId || _isNotificationViewActive || _scrollStatusService.IsScrollRunning || _card.View.Visible)
            {
                return;
            }
            
            _isNotificationViewActive = true;
            
            await ShowNotificationAsync();
            
            _isNotificationViewActive = false;
        }

        private async Task ShowNotificationAsync()
        {
            // Creation uses StopToken, not the animation token, so a scroll or bingo during
            // creation does not stop the view from being made.
            var createNotificationViewResult = await _minionsViewsFactory.CreatePreviewCardNotificationViewAsync(StopToken);
            if (createNotificationViewResult.IsCancelled || IsControllerDead)
            {
                createNotificationViewResult.DisposeIfCompleted();
                return;
            }
            
            _notificationView = createNotificationViewResult.Result;

            _previewCardView.SetNotificationView(_notificationView);
            // Cancelling _animationTokenSource ends this wait early; the hide and removal below
            // run after the wait ends either way.
            await _notificationView.ShowAsync().WithFastCancellationSafe(_animationTokenSource.Token);
            
            // When the controller has died during the show, hiding and removal are skipped.
            if (IsControllerDead)
            {
                return;
            }
            
            _notificationView.Hide();
            RemoveNotification();
        }

        /// <summary>
        /// Clearing the field makes OnBingoCalled and OnScrollStatusChanged treat the card as
        /// having no notification.
        /// </summary>
        private void RemoveNotification()
        {
            _notificationView.RemoveFromParent();
            _notificationView = null;
        }

        /// <summary>
        /// Per-card inputs: the card whose releases and visibility are checked, and the preview
        /// view that hosts the notification.
        /// </summary>
        public class Parameters
        {
            public readonly IBingoCard Card;
            public readonly IMinionsPreviewCardView PreviewCardView;

            public Parameters(IBingoCard card, IMinionsPreviewCardView previewCardView)
            {
                Card = card;
                PreviewCardView = previewCardView;
            }
        }
    }
}
