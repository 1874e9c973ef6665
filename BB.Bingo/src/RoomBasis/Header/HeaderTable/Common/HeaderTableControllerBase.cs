/*
 * Drives the room header table view from room events. OnInitialize registers a null fallback for
 * the header slot and creates the typed view. OnStart places the view in the layout, shows it and
 * subscribes to round, timer and statistic events, most of them with replay so the counters start
 * filled in. Statistic handlers cache their counts in fields and call RefreshView, which picks a
 * label set from the session's round state; OnStop removes every subscription and the view from
 * the layout, and OnDispose releases the view.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Header.Common;
using BB.Controllers;
using BB.Features.BingoGame;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.Common
{
    internal abstract class HeaderTableControllerBase<THeaderView> : ControllerBase where THeaderView : IHeaderView
    {
        private readonly IHeaderViewsFactory _headerViewsFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;

        /// <summary>
        /// Created in OnInitialize, so it must exist before OnStart or OnDispose run.
        /// </summary>
        protected THeaderView HeaderView;

        /// <summary>
        /// Defaults to true, so the balls-left label is shown until a room update says the current
        /// round can't be joined.
        /// </summary>
        private bool _roundAvailable = true;

        /// <summary>
        /// Latest counts from the round statistic events; nothing here resets them, so a new round
        /// shows the old values until fresh events arrive.
        /// </summary>
        private int _playersToStart;
        private int _bingosLeft;
        private int _ballsToStart;

        protected HeaderTableControllerBase(
            IHeaderViewsFactory headerViewsFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession)
        {
            _headerViewsFactory = headerViewsFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
        }

        protected override void OnInitialize()
        {
            // Registers the header slot with NullHeaderView, whose methods do nothing, before the
            // real view is created.
            _bingoRoomLayoutView.RegisterView<IHeaderView, NullHeaderView>("header");
            HeaderView = _headerViewsFactory.CreateHeaderTableView<THeaderView>();
        }

        protected override void OnDispose()
        {
            HeaderView.Dispose();
        }

        protected override void OnStart()
        {
            _bingoRoomLayoutView.SetView<IHeaderView>(HeaderView);
            HeaderView.Content.Visible = true;

            // Replayed subscriptions deliver the latest value at once so the header reflects
            // current state; round summary and user state changes are received only from this
            // point on.
            _eventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);
            _eventAggregator.Room.RoundStateChanged.SubscribeWithReplay(OnRoundStateChanged);
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.SubscribeWithReplay(OnTimerValueChanged);
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.SubscribeWithReplay(OnTimerValueChanged);
            _eventAggregator.Room.BingoRoundStatistic.BallToStartChanged.SubscribeWithReplay(OnBallToStartChanged);
            _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.SubscribeWithReplay(OnBingosLeftChanged);
            _eventAggregator.Room.BingoRoundStatistic.PlayersToStartChanged.SubscribeWithReplay(OnPlayersToStartChanged);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.UserStateChanged.Subscribe(OnUserStateChanged);
        }

        protected override void OnStop()
        {
            // Mirrors every subscription made in OnStart; a handler left attached would keep
            // updating a view that has already been removed from the layout.
            _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.Unsubscribe(OnTimerValueChanged);
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnTimerValueChanged);
            _eventAggregator.Room.BingoRoundStatistic.BallToStartChanged.Unsubscribe(OnBallToStartChanged);
            _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Unsubscribe(OnBingosLeftChanged);
            _eventAggregator.Room.BingoRoundStatistic.PlayersToStartChanged.Unsubscribe(OnPlayersToStartChanged);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.UserStateChanged.Unsubscribe(OnUserStateChanged);

            _bingoRoomLayoutView.RemoveView(HeaderView);
        }

        private void OnRoomUpdated(BingoRoomUpdateDataModel model)
        {
            // A null value means the update carries no join information, so the last known
            // availability is kept.
            if (model.CAN_JOIN_CURRENT_ROUND.HasValue)
            {
                _roundAvailable = model.CAN_JOIN_CURRENT_ROUND.Value;
            }
        }

        private void OnPlayersToStartChanged(int count)
        {
            _playersToStart = count;
            RefreshView();
        }

        private void OnBingosLeftChanged(int count)
        {
            _bingosLeft = count;
            RefreshView();
        }

        private void OnBallToStartChanged(int count)
        {
            _ballsToStart = count;
            RefreshView();
        }

        /// <summary>
        /// Timer events write straight to the view without going through RefreshView, so the timer
        /// labels do not depend on the cached counts.
        /// </summary>
        private void OnTimerValueChanged(int timeS)
        {
            HeaderView.SetTimerLabels(timeS, _bingoSession.Round.IsUserWaitStartRound);
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            RefreshView();
        }

        /// <summary>
        /// Visibility toggles: the header is hidden when the user leaves the multi-room and shown
        /// again when a round summary starts.
        /// </summary>
        private void OnRoundSummaryStarted()
        {
            HeaderView.Content.Visible = true;
        }

        private void OnUserStateChanged(BingoUserState state)
        {
            if (state == BingoUserState.MultiRoomLeft)
            {
                HeaderView.Content.Visible = false;
            }
        }

        private void RefreshView()
        {
            // Example: in Started with _ballsToStart 0 and _bingosLeft 3, three bingos left are
            // shown; with _ballsToStart 5, five balls left are shown, or balls left to a new round
            // if the user can't join. States not listed leave the labels unchanged.
            switch (_bingoSession.Round.State)
            {
                case BingoRoundState.BeforeStart:
                    // Zero or fewer players needed means the round is about to start, so the
                    // round-soon labels replace the count.
                    if (_playersToStart <= 0)
                    {
                        HeaderView.SetRoundSoonLabels();
                    }
                    else
                    {
                        HeaderView.SetUserNeededLabels(_playersToStart, _bingoSession.Round.IsUserWaitStartRound);
                    }
                    break;

                case BingoRoundState.AfterFinish:
                    HeaderView.SetRoundOverLabels();
                    break;

                case BingoRoundState.Started:
                    if (_ballsToStart > 0)
                    {
                        if (_roundAvailable)
                        {
                            HeaderView.SetBallsLeftLabels(_ballsToStart);
                        }
                        else
                        {
                            HeaderView.SetBallsLeftToNewRoundLabels(_ballsToStart);
                        }
                    }
                    else
                    {
                        // With no balls to start and no bingos left, the header falls back to a
                        // welcome showing the city name.
                        if (_bingosLeft == 0)
                        {
                            HeaderView.SetWelcomeLabels(_bingoSession.City.Name);
                        }
                        else
                        {
                            HeaderView.SetBingosLeftLabels(_bingosLeft, _bingoSession.Round.IsUserWaitStartRound);
                        }
                    }
                    break;
            }
        }
    }
}
