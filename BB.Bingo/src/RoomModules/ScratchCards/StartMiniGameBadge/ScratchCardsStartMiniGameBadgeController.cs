/*
 * Shows the scratch-card mini-game badge in the room and keeps it current. OnStart loads the
 * container with its badge, adds it to the canvas and pushes the current progress and available
 * card type. It then subscribes to card changes, badge clicks, progress changes and end-of-round
 * completion. OnStop undoes those subscriptions and removes the view, but only when the view was
 * created. The handlers use _containerView without a null check because they are subscribed only
 * after it is set and unsubscribed before it is cleared. A click opens the save-up game while room
 * music is stopped.
 */
using System;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.ScratchCards.Common;
using BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views;
using BB.Bingo.Room.Common.Sounds;
using BB.Controllers;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Features.ScratchCards.Common;
using BB.Features.ScratchCards.Models;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge
{
    [UsedImplicitly]
    internal class ScratchCardsStartMiniGameBadgeController : ControllerBase
    {
        private readonly IScratchCardsStartMiniGameViewsFactory _viewsFactory;
        private readonly IScratchCardsInfoProvider _infoProvider;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly ScratchCardsEventAggregator _eventAggregator;
        private readonly IScratchCardsEventProducer _eventProducer;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private IScratchCardsMiniGameContainerView _containerView;

        public ScratchCardsStartMiniGameBadgeController(
            IScratchCardsStartMiniGameViewsFactory viewsFactory,
            IScratchCardsInfoProvider infoProvider,
            IOpenSaveUpGameCommand openCommand,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            ScratchCardsEventAggregator eventAggregator,
            IScratchCardsEventProducer eventProducer,
            BingoEventAggregator bingoEventAggregator)
        {
            _viewsFactory = viewsFactory;
            _infoProvider = infoProvider;
            _openSaveUpGameCommand = openCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _eventAggregator = eventAggregator;
            _eventProducer = eventProducer;
            _bingoEventAggregator = bingoEventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Being async void, OnStart returns before loading finishes, so the view and subscriptions
        /// appear later. If the load is cancelled through StopToken, nothing is subscribed.
        /// </summary>
        protected override async void OnStart()
        {
            var containerResult = await _viewsFactory.CreateStartMiniGameBadgeAsync(StopToken);
            if (containerResult.IsCancelled)
            {
                return;
            }

            // Must be set before the subscriptions below, since every handler dereferences it.
            _containerView = containerResult.Result;
            Canvas.AddChild(_containerView);

            // The current state is pushed before subscribing so the badge is filled before the
            // first event arrives.
            UpdateProgress(_infoProvider.ProgressModel);
            _containerView.BadgeView.SetAvailableCard(_eventProducer.AvailableCardType);
            _eventProducer.AvailableCardChanged += OnAvailableCardChanged;
            _containerView.BadgeView.Clicked += OnMinigameStartButtonClick;
            _eventAggregator.ChangedProgress.Subscribe(OnSaveUpProgressChanged);
            _bingoEventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundFlowCompleted);
        }

        protected override void OnStop()
        {
            // Null means loading never completed or was cancelled, so there are no subscriptions
            // or canvas child to remove.
            if (_containerView != null)
            {
                _bingoEventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundFlowCompleted);
                _eventAggregator.ChangedProgress.Unsubscribe(OnSaveUpProgressChanged);
                _containerView.BadgeView.Clicked -= OnMinigameStartButtonClick;
                _eventProducer.AvailableCardChanged -= OnAvailableCardChanged;
                Canvas.RemoveChild(_containerView);
                _containerView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// An async void event handler. StopToken is passed so that stopping the controller can
        /// cancel opening the game.
        /// </summary>
        private async void OnMinigameStartButtonClick()
        {
            // Room background music is stopped for the duration of the command. The returned
            // handle is disposed when the command completes or throws.
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openSaveUpGameCommand.ExecuteAsync(this, _infoProvider.InfoModel.GameType,
                    new SaveUpData(_infoProvider.InfoModel.Id), SaveUpGameSource.Modifier, ViewContext, StopToken);
            }
        }

        private void OnSaveUpProgressChanged(ScratchCardsProgressModel progress)
        {
            UpdateProgress(progress);
        }

        private void UpdateProgress(ScratchCardsProgressModel progress)
        {
            _containerView.BadgeView.SetProgress(progress);
        }

        private void OnAvailableCardChanged(ScratchCardsCardType cardType)
        {
            _containerView.BadgeView.SetAvailableCard(cardType);
        }

        /// <summary>
        /// After the round ends, the available card type is re-read from the producer rather than
        /// taken from an event argument.
        /// </summary>
        private void OnEndRoundFlowCompleted()
        {
            _containerView.BadgeView.SetAvailableCard(_eventProducer.AvailableCardType);
        }
    }
}
