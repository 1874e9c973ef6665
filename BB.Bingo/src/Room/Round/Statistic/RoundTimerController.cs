/*
 * Runs the client countdown until the next round starts and publishes it through the RoundTimer
 * events. A start time in seconds arrives from RoundTimerUpdated or from a room update's
 * COUNT_DOWN. SetTimeTillRound then restarts a DynamicTimerAction on the node's frame pulse, and
 * each change of its millisecond value becomes a whole second for Updated. The timer is ended when
 * the round leaves COUNTDOWN or the user enters the round. When it elapses, it raises Completed
 * and clears the timer events.
 */
using System;
using System.Threading;
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.ErrorHandling;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using XLog;

namespace BB.Bingo.Room.Round.Statistic
{
    internal class RoundTimerController : ControllerBase
    {
        private const int EmptyTime = -1;

        private readonly IBingoSession _bingoSession;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IErrorHandler _errorHandler;
        private readonly DynamicTimerAction _timer;

        private ControlNode _node;
        /// <summary>
        /// Last whole second published through Updated, with EmptyTime meaning none yet. It is
        /// reset on elapse so the next countdown's first second is published even if it equals the
        /// last one.
        /// </summary>
        private int _valueSync = EmptyTime;

        public RoundTimerController(
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            IErrorHandler errorHandler)
        {
            _bingoSession = bingoSession;
            _eventAggregator = eventAggregator;
            _errorHandler = errorHandler;
            _timer = new DynamicTimerAction(MathHelper.LinearInterpolation);
        }

        protected override void OnInitialize()
        {
            _node = new ControlNode(Canvas.Game);
            _eventAggregator.Room.UserStateChanged.Subscribe(OnUserStateChanged);
            _eventAggregator.Service.RoundTimerUpdated.SubscribeWithReplay(RoundTimerUpdated);
            _eventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);
            _eventAggregator.Room.RoundStateChanged.SubscribeWithReplay(OnRoundStateChanged);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_node);
            _timer.TimerValueChanged += OnTimerValueChanged;
        }

        protected override void OnStop()
        {
            _timer.TimerValueChanged -= OnTimerValueChanged;
            Canvas.RemoveChild(_node);
        }

        protected override void OnDispose()
        {
            _eventAggregator.Room.UserStateChanged.Unsubscribe(OnUserStateChanged);
            _eventAggregator.Service.RoundTimerUpdated.Unsubscribe(RoundTimerUpdated);
            _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _node.Dispose();
        }

        private void OnTimerElapsed()
        {
            // Done is detached here and re-attached by SetTimeTillRound, so the handler is
            // attached once per run.
            _timer.Done -= OnTimerElapsed;
            _valueSync = EmptyTime;
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Completed.Raise();

            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.Clear();
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Clear();
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Completed.Clear();
            _eventAggregator.Service.RoundTimerUpdated.Clear();
        }

        private void OnRoomUpdated(BingoRoomUpdateDataModel data)
        {
            // NONE is not treated as a phase change, so it does not stop a running countdown.
            if ((data.GAME_STATUS != BingoRoundState.COUNTDOWN
                 && data.GAME_STATUS != BingoRoundState.NONE) && !_timer.IsDone)
            {
                _timer.End();
            }

            // Checked after the stop above, so an update carrying both a status and a countdown
            // still restarts the timer.
            if (data.COUNT_DOWN.HasValue)
            {
                SetTimeTillRound(data.COUNT_DOWN.Value);
            }
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            if (state != BingoRoundState.COUNTDOWN && !_timer.IsDone)
            {
                _timer.End();
            }
        }

        private void OnUserStateChanged(BingoUserState state)
        {
            if (state == BingoUserState.IN_ROUND && !_timer.IsDone)
            {
                _timer.End();
            }
        }

        private void RoundTimerUpdated(BingoRoundTimerDataModel model)
        {
            SetTimeTillRound(model.count);
        }

        private void SetTimeTillRound(int timeS)
        {
            // Once the user is in the round, no countdown is started or resynced.
            if (_bingoSession.Round.UserState == BingoUserState.IN_ROUND)
            {
                return;
            }

            var ms = timeS * 1000;

            // Started fires only when no countdown is running; a resync mid-countdown restarts the
            // timer silently and shows only through Updated.
            if (_timer.IsDone)
            {
                _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.Raise(timeS);
            }
            else
            {
                // Detaching here before re-attaching below keeps a single Done handler on the
                // restarted timer.
                _timer.Done -= OnTimerElapsed;
                _timer.End();
            }

            _timer.Done += OnTimerElapsed;
            _timer.SetEndTime(ms);
            ActionUtils.StartActionAsync(_timer, _node.FramePulse, CancellationToken.None);
        }

        private void OnTimerValueChanged(int valueMs)
        {
            // The decimal division keeps the fraction for rounding away from zero: 2500 ms gives
            // 3, 2499 gives 2 and 400 gives 0. Zero and repeated seconds are skipped, so listeners
            // see each second once and the last Updated is 1.
            var valueS = (int)Math.Max(0, Math.Round((decimal)valueMs / 1000, MidpointRounding.AwayFromZero));
            if (_valueSync == valueS || valueS <= 0)
            {
                return;
            }

            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Raise(valueS);
            _valueSync = valueS;
        }
    }
}
