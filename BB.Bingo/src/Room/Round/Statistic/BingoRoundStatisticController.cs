/*
 * Derives the round statistics shown in a bingo room from service and room events: players still
 * needed to start, bingos left, balls before the start, and card and player counts. Each value is
 * published through the BingoRoundStatistic events of the shared aggregator. Every handler updates
 * private counters and then calls Refresh, which recomputes the values that depend on the round
 * phase held in _state. The countdown runs in a child RoundTimerController created at
 * initialization, and its Completed event resets the balls-to-start value. Subscriptions are made
 * on start and removed on stop, where the statistic output events are also cleared.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Logging;
using Monosyne.Components;
using XLog;

namespace BB.Bingo.Room.Round.Statistic
{
    internal class BingoRoundStatisticController : ControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Ids of players known to be in the round. AddPlayerIfNew keeps it free of duplicates, and
        /// its Count is published as the player count when user lists arrive or a player is
        /// removed.
        /// </summary>
        private readonly List<int> _roundPlayers = new List<int>();

        /// <summary>
        /// Last round status taken from RoundStateChanged or a room update; both handlers skip
        /// NONE, so a NONE from the service never overwrites it.
        /// </summary>
        private BingoRoundState _state;

        private int _playersToStart;
        private int _neededPlayers;
        private int _queuedPlayers;

        private int _bingosLeft;
        private int _winnersLimit;

        private int _ballsToStart;
        private int _roundTotalBalls;
        private int _cardsCount;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BingoRoundStatisticController), LogCategory.Bingo);

        public BingoRoundStatisticController(
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession,
            ICreateControllerCommand createControllerCommand)
        {
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        private int CardsCount
        {
            set
            {
                _eventAggregator.Room.BingoRoundStatistic.CardsCountChanged.Raise(value);
                _cardsCount = value;
            }
        }

        private int PlayersToStart
        {
            get => _playersToStart;
            set
            {
                _eventAggregator.Room.BingoRoundStatistic.PlayersToStartChanged.Raise(value);
                _playersToStart = value;
            }
        }

        private int BingosLeft
        {
            get => _bingosLeft;
            set
            {
                _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Raise(value);
                _bingosLeft = value;
            }
        }

        private int BallsToStart
        {
            get => _ballsToStart;
            set
            {
                // Unlike the other setters, an unchanged value raises no event, so the ball after
                // the limit in OnBallPushed writes 0 again without a second notification.
                if (_ballsToStart == value)
                {
                    return;
                }

                _eventAggregator.Room.BingoRoundStatistic.BallToStartChanged.Raise(value);
                _ballsToStart = value;
            }
        }

        protected override void OnInitialize()
        {
            // The countdown lives in a child controller sharing this view context and canvas; its
            // RoundTimer.Completed event drives OnRoundTimerCompleted.
            _createControllerCommand.CreateAndAddController<RoundTimerController>(this, null, ViewContext, Canvas);
        }

        protected override void OnStart()
        {
            _eventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);
            _eventAggregator.Service.UserJoinedRound.Subscribe(OnUserJoinedRound);
            _eventAggregator.Service.UserJoinRoom.Subscribe(OnUserJoinedRoom);
            _eventAggregator.Service.RoundStatsUpdated.SubscribeWithReplay(OnRoundStatsUpdated);
            _eventAggregator.Service.UserWon.Subscribe(OnUserWon);
            _eventAggregator.Service.UserQuit.Subscribe(OnUserQuit);
            _eventAggregator.Service.UserQueued.Subscribe(OnUserQueued);

            _eventAggregator.Room.RoundStateChanged.SubscribeWithReplay(OnRoundStateChanged);
            _eventAggregator.Room.BallPushed.SubscribeWithReplay(OnBallPushed);
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Completed.Subscribe(OnRoundTimerCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
            _eventAggregator.Service.UserJoinedRound.Unsubscribe(OnUserJoinedRound);
            _eventAggregator.Service.UserJoinRoom.Unsubscribe(OnUserJoinedRoom);
            _eventAggregator.Room.BallPushed.Unsubscribe(OnBallPushed);
            _eventAggregator.Service.RoundStatsUpdated.Unsubscribe(OnRoundStatsUpdated);
            _eventAggregator.Service.UserWon.Unsubscribe(OnUserWon);
            _eventAggregator.Service.UserQuit.Unsubscribe(OnUserQuit);
            _eventAggregator.Service.UserQueued.Unsubscribe(OnUserQueued);

            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Completed.Unsubscribe(OnRoundTimerCompleted);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);

            // After unsubscribing, the statistic output events are cleared as well.
            _eventAggregator.Room.BingoRoundStatistic.PlayersToStartChanged.Clear();
            _eventAggregator.Room.BingoRoundStatistic.BallToStartChanged.Clear();
            _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Clear();
            _eventAggregator.Room.BingoRoundStatistic.RoundPlayersCountChanged.Clear();
            _eventAggregator.Room.BingoRoundStatistic.CardsCountChanged.Clear();
            _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Clear();
        }

        protected override void OnDispose()
        {
            // just need stub
        }

        private void OnRoundTimerCompleted()
        {
            // When the countdown finishes, balls-to-start goes back to the city's MaxBallsToStart;
            // the setter raises only if the value differs.
            BallsToStart = _bingoSession.City.MaxBallsToStart;
        }

        private void OnUserQueued(BingoRoomUpdateDataModel data)
        {
            // users in queue doesn't mean yet that they joined round and will play
            // we need that to show info of queued users in another widget
            // so route the event to show users in queue properly
            OnRoomUpdated(data);
        }

        private void OnUserQuit(BingoQueuedUserDataModel data)
        {
            _queuedPlayers = data.USERS_QUEUED;
            RemovePlayer(data.user_city_Id);
            Refresh();
        }

        private void OnUserWon(BingoUserDataModel data)
        {
            // there is no one who has won a round yet
            // we have just lost a bingo
            BingosLeft--;

            Refresh();
        }

        private void OnRoundStatsUpdated(BingoRoomStatsDataModel data)
        {
            // Round stats overwrite card count and bingos left outright, so earlier local
            // decrements from OnUserWon are replaced by the server's value.
            CardsCount = data.CARD_COUNT;
            _winnersLimit = data.WINNER_LIMIT;
            BingosLeft = data.BingosLeft;

            _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Raise(data.PLAYER_COUNT);
            Refresh();
        }

        private void OnBallPushed(PushedBall number)
        {
            // Counts balls since the last PROCESSING_NEW_ROUND reset in Refresh.
            _roundTotalBalls++;

            // Only balls up to one past MaxBallsToStart update the value. With a maximum of 5,
            // balls 1 to 5 give 4, 3, 2, 1 and 0, the sixth gives 0 again with no event, and later
            // balls leave it alone.
            if (_roundTotalBalls <= _bingoSession.City.MaxBallsToStart + 1)
            {
                BallsToStart = System.Math.Max(_bingoSession.City.MaxBallsToStart - _roundTotalBalls, 0);
            }
        }

        private void OnUserJoinedRound(BingoQueuedUserDataModel data)
        {
            AddPlayerIfNew(data.user_data_id);

            // Each join lowers the count by one but not below 1, so 3 becomes 2 and 1 stays 1; in
            // WAITING the Refresh below replaces it with needed minus queued.
            PlayersToStart = System.Math.Max(1, PlayersToStart - 1);

            // update users in queue value
            _queuedPlayers = data.USERS_QUEUED;
            Refresh();
        }

        private void OnUserJoinedRoom(BingoUserDataModel data)
        {
            AddPlayerIfNew(data.user_data_id);
            Refresh();
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            // do not overwrite preserve room state for NONE state (avoid unknown state from service)
            if (state != BingoRoundState.NONE)
            {
                _state = state;
            }

            // clear stats during new round processing, will be updated in the next step
            if (_state == BingoRoundState.PROCESSING_NEW_ROUND)
            {
                _eventAggregator.Service.RoundStatsUpdated.Clear();
            }

            Refresh();
        }

        private void OnRoomUpdated(BingoRoomUpdateDataModel data)
        {
            // A negative PLAYER_COUNT or CARD_TOTAL is treated as absent and leaves the published
            // value alone.
            if (data.PLAYER_COUNT >= 0)
            {
                _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Raise(data.PLAYER_COUNT);
            }

            if (data.CARD_TOTAL >= 0)
            {
                CardsCount = data.CARD_TOTAL;
            }

            if (data.GAME_MINIMUM_PLAYERS.HasValue)
            {
                Log.Info($"Amount of players for a round has been updated. Amount: {data.GAME_MINIMUM_PLAYERS}.");
                _neededPlayers = data.GAME_MINIMUM_PLAYERS.Value;
                // With a known player count the result is not floored: 4 needed and 1 present
                // gives 3, but 6 present gives -2. Without a count, the local list size is used
                // and the result is at least 1. In WAITING, the Refresh at the end overwrites this
                // value.
                PlayersToStart = data.PLAYER_COUNT >= 0
                    ? _neededPlayers - data.PLAYER_COUNT
                    : System.Math.Max(1, _neededPlayers - _roundPlayers.Count);
            }

            if (data.USERS_DATA != null)
            {
                foreach (var user in data.USERS_DATA)
                {
                    AddPlayerIfNew(user.user_data_id);
                }

                // Raised after the PLAYER_COUNT event above, so when both are present, listeners
                // end with the local list size.
                _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Raise(_roundPlayers.Count);
            }

            if (data.WINNER_LIMIT > 0)
            {
                Log.Info($"Limit of players for a round has been updated. Amount: {data.WINNER_LIMIT}.");
                // BingosLeftChanged fires twice here: a limit of 3 with 1 winner so far raises 3,
                // then 2.
                BingosLeft = _winnersLimit = data.WINNER_LIMIT;
                BingosLeft -= data.WINNER_COUNTER;
            }

            if (data.GAME_CURRENT_WINNER != null)
            {
                // A current winner costs one bingo, floored at 0.
                BingosLeft = System.Math.Max(0, BingosLeft - 1);
            }

            if (data.GAME_WINNER_LIST != null)
            {
                foreach (var user in data.GAME_WINNER_LIST)
                {
                    // Only winners still in the local list count and are removed, so a winner
                    // repeated in later updates lowers BingosLeft once.
                    if (_roundPlayers.Contains(user.user_data_id))
                    {
                        BingosLeft--;
                        RemovePlayer(user.user_data_id);
                    }
                }
            }

            if (data.USERS_QUEUED.HasValue)
            {
                _queuedPlayers = data.USERS_QUEUED.Value;
            }

            if (data.GAME_STATUS != BingoRoundState.NONE)
            {
                // _state can equal NONE only before any status was stored, since both handlers
                // skip NONE. When BINGO_EXIT arrives as the first status, balls-to-start is reset.
                if (_state == BingoRoundState.NONE && data.GAME_STATUS == BingoRoundState.BINGO_EXIT)
                {
                    BallsToStart = _bingoSession.City.MaxBallsToStart;
                }

                _state = data.GAME_STATUS;
            }

            Refresh();
        }

        private void AddPlayerIfNew(int id)
        {
            if (!_roundPlayers.Contains(id))
            {
                _roundPlayers.Add(id);
            }
        }

        private void RemovePlayer(int id)
        {
            _roundPlayers.Remove(id);
            _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Raise(_roundPlayers.Count);
        }

        private void Refresh()
        {
            // Only WAITING and PROCESSING_NEW_ROUND derive values; other phases keep what the
            // handlers set.
            switch (_state)
            {
                case BingoRoundState.WAITING:
                    // Players still needed is the minimum minus the queued players, at least 1: 4
                    // needed and 1 queued gives 3, and 5 queued gives 1.
                    PlayersToStart = System.Math.Max(1, _neededPlayers - _queuedPlayers);
                    break;
                case BingoRoundState.PROCESSING_NEW_ROUND:
                    // A new round restarts the ball count, so OnBallPushed counts down again from
                    // MaxBallsToStart.
                    _roundTotalBalls = 0;
                    BallsToStart = _bingoSession.City.MaxBallsToStart;
                    break;
            }
        }
    }
}
