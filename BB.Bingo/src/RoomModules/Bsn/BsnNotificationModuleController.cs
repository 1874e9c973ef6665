/*
 * Suppresses friend-available notifications around a bingo round and restores them afterwards.
 * While started, it listens to the round timer and to the user's round start, and either one can
 * disable the FriendAvailable type. A step queued into the after-round flow, or stopping the
 * controller, enables it again. _inRound records whether the disable is in effect and keeps
 * disable and enable calls paired.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Features.BingoGame;
using BB.Features.Bsn.Notifications;
using BB.Features.InGameNotifications;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Bsn
{
    internal class BsnNotificationModuleController : ModuleControllerBase
    {
        private readonly INotificationService _notificationService;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBsnNotificationsSettings _bsnNotificationsSettings;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly IBingoSession _bingoSession;
        
        /// <summary>
        /// Handle returned by the notification service's Disable call; EnableNotifications disposes
        /// it to undo the disable.
        /// </summary>
        private IDisposable _roundNotificationsDisposable;
        /// <summary>
        /// True from a disable until the next enable, whether or not a round is actually running.
        /// </summary>
        private bool _inRound;

        public BsnNotificationModuleController(
            INotificationService notificationService,
            BingoEventAggregator eventAggregator,
            IBsnNotificationsSettings bsnNotificationsSettings,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder, 
            IBingoSession bingoSession)
        {
            _notificationService = notificationService;
            _eventAggregator = eventAggregator;
            _bsnNotificationsSettings = bsnNotificationsSettings;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _bingoSession = bingoSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnRoundStarted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnRoundStarted);
            // Enabling on stop keeps a stop during a round or a countdown from leaving
            // notifications disabled.
            EnableNotifications();
        }

        protected override void OnDispose()
        {
        }

        private void OnRoundStarted()
        {
            DisableNotifications();
            // Queues a step at the EnableBsnNotifications priority of the after-round flow, which
            // lifts the disable when the flow runs it.
            _bingoRoomFlowBuilder.AfterRoundFlowBuilder.WithVoid(
                (context, token) =>
                {
                    OnRoundSummaryFlowEnds();
                },
                AfterRoundFlowStepPriority.EnableBsnNotifications);
        }
        
        private void OnRoundSummaryFlowEnds()
        {
            EnableNotifications();
        }
        
        private void OnRoundTimerUpdate(int time)
        {
            if (_inRound)
            {
                return;
            }
            
            // The tick is compared with the setting's TotalSeconds: with a 30 second setting,
            // ticks of 30 or 25 qualify and 31 does not.
            var isTimeToDisableBeforeRound = time <= _bsnNotificationsSettings.DisableBeforeRoundCountdown.TotalSeconds;

            if (isTimeToDisableBeforeRound && _bingoSession.Round.UserState == BingoUserState.Lobby)
            {
                DisableNotifications();
            }
        }
        
        private void DisableNotifications()
        {
            // The guard gives repeated calls, from timer ticks and the round start, a single
            // disable handle instead of overwriting one still held.
            if (!_inRound)
            {
                _roundNotificationsDisposable = _notificationService.Disable(NotificationType.FriendAvailable);
            }

            _inRound = true;
        }
        
        private void EnableNotifications()
        {
            if (_inRound)
            {
                _roundNotificationsDisposable.DisposeIfNotNull();
            }

            _inRound = false;
        }
    }
}
