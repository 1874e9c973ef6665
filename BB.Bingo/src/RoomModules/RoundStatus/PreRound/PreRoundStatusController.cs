/*
 * Shows player and card counts for the room in a view placed in the layout's "stats" node. On
 * start it loads the view asynchronously and, only if the view was created, subscribes to room
 * events; on stop it unsubscribes and disposes the view. Counts arrive from statistic events and
 * are pushed to the view only in the Bonus, Prize and Reveal round states. The view is detached
 * when the user's state becomes Gambling, and cleared and reattached after the round summary
 * completes.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.RoundStatus.Common;
using BB.Bingo.RoomModules.RoundStatus.PreRound.Views;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Utils;
using Core;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundStatus.PreRound
{
    internal class PreRoundStatusController : ControllerBase
    {
        public PreRoundStatusController(IRoundStatusViewsFactory roundStatusViewsFactory,
            BingoEventAggregator eventAggregator,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoSession bingoSession)
        {
            _roundStatusViewsFactory = roundStatusViewsFactory;
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
            _statusViewPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("stats");
        }

        public override bool HasFastInitialization => true;

        private bool IsStatusViewActive => _statusView != null;

        // Methods

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void: the subscriptions below happen only after the load finishes, and the stop
        /// token passed to the factory lets a stop cancel that load.
        /// </summary>
        protected override async void OnStart()
        {
            await AddStatusViewAsync();

            // When the load was abandoned _statusView is null, so nothing is subscribed and OnStop
            // skips its cleanup as well.
            if (IsStatusViewActive)
            {
                _eventAggregator.Room.UserStateChanged.Subscribe(OnUserStateChanged);
                _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.SubscribeWithReplay(OnPlayersCountChanged);
                _eventAggregator.Room.BingoRoundStatistic.CardsCountChanged.SubscribeWithReplay(OnCardsCountChanged);
                _eventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
                _eventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            }
        }

        protected override void OnStop()
        {
            if (IsStatusViewActive)
            {
                _eventAggregator.Room.UserStateChanged.Unsubscribe(OnUserStateChanged);
                _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Unsubscribe(OnPlayersCountChanged);
                _eventAggregator.Room.BingoRoundStatistic.CardsCountChanged.Unsubscribe(OnCardsCountChanged);
                _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
                _eventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);

                // Disposed here, unlike the reversible removal on Gambling, because the controller
                // is stopping.
                _statusViewPlaceholder.RemoveChild(_statusView, ComponentRemoveMode.Dispose);
            }
        }

        protected override void OnDispose()
        {
        }

        // Implementation

        private async Task AddStatusViewAsync()
        {
            OperationResult<IPreRoundStatusView> operationResult = await _roundStatusViewsFactory.CreatePreRoundStatusViewAsync(StopToken);

            // A result that finished after the controller died is disposed here, so the view is
            // neither leaked nor attached.
            if (operationResult.IsCancelled || IsControllerDead)
            {
                operationResult.DisposeIfCompleted();
                return;
            }

            _statusView = operationResult.Result;
            _statusViewPlaceholder.AddChild(_statusView);
        }
        
        private void OnUserStateChanged(BingoUserState state)
        {
            if (state == BingoUserState.Gambling)
            {
                // Removed without disposing so the same view can be added again in
                // OnRoundSummaryCompleted.
                _statusViewPlaceholder.RemoveChild(_statusView, ComponentRemoveMode.None);
            }
        }

        private void OnRoundSummaryCompleted()
        {
            // Counts are zeroed before reattaching so values from the finished round are not shown
            // again.
            ClearStatus();
            _statusViewPlaceholder.AddChild(_statusView);
        }

        private void OnCardsCountChanged(int count)
        {
            _cardsCount = count;
            RefreshView();
        }

        private void OnPlayersCountChanged(int count)
        {
            _playersCount = count;
            RefreshView();
        }

        // Logic

        private void OnRoundStateChanged(BingoRoundState roundState)
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // Counts received in other states are kept in the fields and written on the next state
            // change into one of these three.
            if (_bingoSession.Round.State.In(BingoRoundState.Bonus, BingoRoundState.Prize, BingoRoundState.Reveal))
            {
                RefreshPlayersInfoTitleCount();
            }
        }

        private void RefreshPlayersInfoTitleCount()
        {
            // Both counts must be positive; for example, 12 players with 0 cards writes nothing,
            // leaving the previous text or the zeros from Clear.
            if (_playersCount > 0 && _cardsCount > 0)
            {
                _statusView.SetPlayersCount(_playersCount);
                _statusView.SetCardsCount(_cardsCount);
            }
        }

        private void ClearStatus()
        {
            _cardsCount = 0;
            _playersCount = 0;

            _statusView.Clear();
        }

        // Fields

        private readonly IRoundStatusViewsFactory _roundStatusViewsFactory;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly ContainerNode _statusViewPlaceholder;
        private IPreRoundStatusView _statusView;
        private int _playersCount;
        private int _cardsCount;
    }
}
