/*
 * Drives the scratch-card progress widget shown above the bingo room before a round. On start it
 * loads the view and fills it with balance, available card, progress, round, timer and rewards. It
 * then subscribes to producer and aggregator events to keep the view current, and adds it to the
 * canvas. Clicking the widget opens the save-up game, and buying cards in the room disables the
 * click. OnStop undoes the subscriptions and disposes the view.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.ScratchCards.Common;
using BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget.Views;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Features.ScratchCards.Common;
using BB.Features.ScratchCards.Models;
using BB.Utils;
using Core;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget
{
    internal class ScratchCardsPreRoundTopWidgetController : ControllerBase
    {
        private readonly IScratchCardsViewFactory _scratchCardsViewFactory;
        private readonly IScratchCardsInfoProvider _scratchCardsInfoProvider;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly IScratchCardsEventProducer _scratchCardsEventProducer;
        private readonly ScratchCardsEventAggregator _scratchCardsEventAggregator;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private IScratchCardsPreRoundTopWidgetView _preRoundTopWidgetView;
        /// <summary>
        /// Records a cards purchase that happens before the view exists, so the view can be
        /// disabled as soon as it is created.
        /// </summary>
        private bool _isCardsBought;

        public ScratchCardsPreRoundTopWidgetController(
            IScratchCardsViewFactory scratchCardsViewFactory,
            IScratchCardsInfoProvider scratchCardsInfoProvider,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IOpenSaveUpGameCommand openSaveUpGameCommand,
            IScratchCardsEventProducer scratchCardsEventProducer,
            ScratchCardsEventAggregator scratchCardsEventAggregator,
            BingoEventAggregator bingoEventAggregator)
        {
            _scratchCardsViewFactory = scratchCardsViewFactory;
            _scratchCardsInfoProvider = scratchCardsInfoProvider;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _openSaveUpGameCommand = openSaveUpGameCommand;
            _scratchCardsEventProducer = scratchCardsEventProducer;
            _scratchCardsEventAggregator = scratchCardsEventAggregator;
            _bingoEventAggregator = bingoEventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Card buying is subscribed before the first await, so a purchase during view loading is
        /// not missed. Every await is followed by an IsControllerDead check because the controller
        /// may stop while a load runs; a view that arrives after that is disposed rather than
        /// shown.
        /// </summary>
        protected override async void OnStart()
        {
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            IOperationResult<IScratchCardsPreRoundTopWidgetView> viewOperation =
                await _scratchCardsViewFactory.CreatePreRoundTopWidgetViewAsync(StopToken);

            if (IsControllerDead || viewOperation.IsCancelled)
            {
                viewOperation.DisposeIfCompleted();
                return;
            }

            _preRoundTopWidgetView = viewOperation.Result;
            // Balance and available card come from the event producer, the same source whose
            // events update them later, while progress, rounds and timer come from the info
            // provider.
            _preRoundTopWidgetView.SetBalance(_scratchCardsEventProducer.Balance);
            _preRoundTopWidgetView.SetAvailableCard(_scratchCardsEventProducer.AvailableCardType);
            _preRoundTopWidgetView.SetProgress(_scratchCardsInfoProvider.ProgressModel.ValueProgress);
            _preRoundTopWidgetView.SetRoundInfo(_scratchCardsInfoProvider.ProgressModel.CurrentRound, _scratchCardsInfoProvider.ProgressModel.MaxRound);
            _preRoundTopWidgetView.TimerComponent.StartTimer(_scratchCardsInfoProvider.InfoModel.ExpirationDate);

            if (_isCardsBought)
            {
                _preRoundTopWidgetView.DisableWidget();
            }

            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.RoundRewardComponent,
                _scratchCardsInfoProvider.RoundModel.CurrentRewards, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            // On the last round, e.g. round 5 of 5, the reward area shows the last-round state and
            // final rewards are not loaded; otherwise it switches to the final rewards and fills
            // them.
            if (_scratchCardsInfoProvider.ProgressModel.CurrentRound == _scratchCardsInfoProvider.ProgressModel.MaxRound)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }
            else
            {
                _preRoundTopWidgetView.ShowFinalRewards();
                await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.FinalRewardComponent,
                    _scratchCardsInfoProvider.RoundModel.FinalRewards, StopToken);
                if (IsControllerDead)
                {
                    return;
                }
            }

            // Event handlers are attached only after the view is fully set up, so they run against
            // a populated view; the view is added to the canvas last.
            _preRoundTopWidgetView.Clicked += OnPreRoundTopWidgetClicked;
            _scratchCardsEventProducer.BalanceUpdated += OnBalanceChanged;
            _scratchCardsEventProducer.AvailableCardChanged += OnAvailableCardChanged;
            _scratchCardsEventAggregator.ChangedProgress.Subscribe(OnProgressChanged);
            _scratchCardsEventAggregator.RoundCompleted.Subscribe(OnRoundCompleted);
            _scratchCardsEventAggregator.EventCompleted.Subscribe(OnEventCompleted);

            Canvas.AddChild(_preRoundTopWidgetView);
        }

        /// <summary>
        /// The view-related unsubscriptions run only when a view was assigned; card buying is
        /// unsubscribed unconditionally because OnStart subscribes it before any await.
        /// </summary>
        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            if (_preRoundTopWidgetView != null)
            {
                _preRoundTopWidgetView.Clicked -= OnPreRoundTopWidgetClicked;
                _scratchCardsEventProducer.BalanceUpdated -= OnBalanceChanged;
                _scratchCardsEventProducer.AvailableCardChanged -= OnAvailableCardChanged;
                _scratchCardsEventAggregator.ChangedProgress.Unsubscribe(OnProgressChanged);
                _scratchCardsEventAggregator.RoundCompleted.Unsubscribe(OnRoundCompleted);
                _scratchCardsEventAggregator.EventCompleted.Unsubscribe(OnEventCompleted);
                Canvas.RemoveChild(_preRoundTopWidgetView);
                _preRoundTopWidgetView.Dispose();
                _preRoundTopWidgetView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The background music stays stopped while the save-up game command runs, because the
        /// disposable is held across the await and released only when the command's task completes.
        /// </summary>
        private async void OnPreRoundTopWidgetClicked()
        {
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openSaveUpGameCommand.ExecuteAsync(this, _scratchCardsInfoProvider.InfoModel.GameType,
                    new SaveUpData(_scratchCardsInfoProvider.InfoModel.Id),
                    SaveUpGameSource.InGameMenuSaveUp, ViewContext, StopToken);
            }
        }

        /// <summary>
        /// Reaching the maximum round switches the reward area to the last-round state; this
        /// handler does not switch back for lower rounds.
        /// </summary>
        private void OnProgressChanged(ScratchCardsProgressModel progress)
        {
            _preRoundTopWidgetView.SetProgress(progress.ValueProgress);
            _preRoundTopWidgetView.SetRoundInfo(progress.CurrentRound, progress.MaxRound);

            if (progress.CurrentRound == progress.MaxRound)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }
        }

        private void OnBalanceChanged(int balance)
        {
            _preRoundTopWidgetView.SetBalance(balance);
        }

        private void OnAvailableCardChanged(ScratchCardsCardType cardType)
        {
            _preRoundTopWidgetView.SetAvailableCard(cardType);
        }

        /// <summary>
        /// Refills the current-round rewards with the list delivered by the round-completed event.
        /// </summary>
        private async void OnRoundCompleted(IReadOnlyList<RewardModel> rewards)
        {
            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.RoundRewardComponent, rewards, StopToken);
        }

        /// <summary>
        /// Switches the reward area back to the final-rewards state before filling it, since it may
        /// have been showing the last-round state.
        /// </summary>
        private async void OnEventCompleted(IReadOnlyList<RewardModel> rewards)
        {
            _preRoundTopWidgetView.ShowFinalRewards();
            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.FinalRewardComponent, rewards, StopToken);
        }

        /// <summary>
        /// Sets the flag even before the view exists; the null-conditional call covers that case,
        /// and OnStart applies the flag once the view is loaded.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            _isCardsBought = true;
            _preRoundTopWidgetView?.DisableWidget();
        }
    }
}
