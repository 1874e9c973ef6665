/*
 * Keeps teams notifications quiet while the user plays a bingo round and routes incoming teams
 * notifications to the dispatcher. Late in the pre-round countdown, or when the user's round
 * starts, it takes a disable handle from the notification service. An after-round flow step or
 * OnStop releases that handle. Collectable notifications wait in a queue for reward-ready signals,
 * and all others go out at once. Every dispatched notification carries the same showing-parameters
 * model, whose DisableClaimButton flag follows the countdown and card purchases.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Common.Session;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.InGameNotifications;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Notifications;
using BB.Features.Teams.Notifications.Models;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Bingo.RoomModules.Teams.Notifications
{
    internal class TeamsRoomNotificationController : ControllerBase
    {
        private readonly INotificationService _notificationService;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ITeamsNotificationSettings _teamsNotificationSettings;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly IBingoSession _bingoSession;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;
        /// <summary>
        /// Collectable notifications held back until reward-ready signals arrive; the queue is
        /// cleared on stop.
        /// </summary>
        private readonly Queue<TeamsNotificationModelBase> _pendingNotifications;
        /// <summary>
        /// Attached to every notification this controller dispatches; the round, timer and purchase
        /// handlers change its DisableClaimButton flag.
        /// </summary>
        private readonly TeamsNotificationShowingParametersModel _notificationShowingParametersModel;
        private readonly ITeamsEventProducer _eventProducer;
        
        /// <summary>
        /// Handle from _notificationService.Disable, held until the after-round flow step or OnStop
        /// disposes it.
        /// </summary>
        private IDisposable _roundNotificationsDisposable;
        /// <summary>
        /// Set once notifications are disabled for a round, and cleared when the round summary
        /// starts or the controller stops.
        /// </summary>
        private bool _inRound;

        public TeamsRoomNotificationController(
            INotificationService notificationService,
            BingoEventAggregator eventAggregator,
            ITeamsNotificationSettings teamsNotificationSettings,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IBingoSession bingoSession,
            ITeamsEventDispatcher teamsEventDispatcher,
            ITeamsEventProducer eventProducer)
        {
            _notificationService = notificationService;
            _eventAggregator = eventAggregator;
            _teamsNotificationSettings = teamsNotificationSettings;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _bingoSession = bingoSession;
            _teamsEventDispatcher = teamsEventDispatcher;
            _eventProducer = eventProducer;
            _pendingNotifications = new Queue<TeamsNotificationModelBase>();
            _notificationShowingParametersModel = new TeamsNotificationShowingParametersModel();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);
            _eventAggregator.Room.CardsBought.Subscribe(OnCardsBought);
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnRoundStarted);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _eventProducer.NotificationReceived.Subscribe(OnNotificationReceived);
            _eventProducer.RewardIsReadyNotificationReceived.Subscribe(OnRewardIsReadyNotificationReceived);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);
            _eventAggregator.Room.CardsBought.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnRoundStarted);
            _eventProducer.NotificationReceived.Unsubscribe(OnNotificationReceived);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _eventProducer.RewardIsReadyNotificationReceived.Unsubscribe(OnRewardIsReadyNotificationReceived);
            _teamsEventDispatcher.DispatchNotificationsDisabled();

            // The disable handle can outlive _inRound until the after-round flow step runs, so it
            // is disposed whenever it is still held.
            _roundNotificationsDisposable.DisposeIfNotNull();
            _roundNotificationsDisposable = null;
            _inRound = false;
            
            _pendingNotifications.Clear();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// When the user's round starts, the claim button flag is cleared and notifications are
        /// disabled unless the countdown already did so. An after-round flow step is also added
        /// that releases the handle at the EnableTeamsNotifications priority.
        /// </summary>
        private void OnRoundStarted()
        {
            _notificationShowingParametersModel.DisableClaimButton = false;
            DisableNotifications();
            _bingoRoomFlowBuilder.AfterRoundFlowBuilder.WithVoid(
                    (context, token) => { OnRoundSummaryFlowEnds(); }, 
                    AfterRoundFlowStepPriority.EnableTeamsNotifications);
        }

        /// <summary>
        /// Setting the field to null after disposal keeps OnStop from disposing the same handle
        /// again.
        /// </summary>
        private void OnRoundSummaryFlowEnds()
        {
            _notificationShowingParametersModel.DisableClaimButton = false;
            _roundNotificationsDisposable.DisposeIfNotNull();
            _roundNotificationsDisposable = null;
        }

        /// <summary>
        /// Receives the countdown seconds left before a round. Example with
        /// DisableBeforeRoundCountdown 5 s and DisableClaimButtonBeforeRoundCountdown 15 s: at 20
        /// nothing changes, at 10 the claim button flag is set, and at 5 or less notifications are
        /// disabled if the session reports the user as InRound.
        /// </summary>
        private void OnRoundTimerUpdate(int time)
        {
            if (!_inRound && time > _teamsNotificationSettings.DisableBeforeRoundCountdown.TotalSeconds)
            {
                if (time < _teamsNotificationSettings.DisableClaimButtonBeforeRoundCountdown.TotalSeconds)
                {
                    _notificationShowingParametersModel.DisableClaimButton = true;
                }
            }

            if (!_inRound && time <= _teamsNotificationSettings.DisableBeforeRoundCountdown.TotalSeconds &&
                _bingoSession.Round.UserState == BingoUserState.InRound)
            {
                DisableNotifications();
            }
        }

        private void DisableNotifications()
        {
            // Only the first call in a round takes a handle, so later timer ticks and
            // OnRoundStarted don't overwrite a handle that still needs disposing.
            if (!_inRound)
            {
                _roundNotificationsDisposable = _notificationService.Disable(NotificationType.Teams);
            }
            
            _inRound = true;
        }

        private void OnNotificationReceived(TeamsNotificationModelBase model)
        {
            if (model.IsCollectable)
            {
                _pendingNotifications.Enqueue(model);
                return;
            }

            model.NotificationShowingParameters = _notificationShowingParametersModel;
            _teamsEventDispatcher.DispatchNotificationReadyToHandle(model);
        }

        /// <summary>
        /// Buying cards disables the claim button and hides any notification already on screen.
        /// </summary>
        private void OnCardsBought()
        {
            _notificationShowingParametersModel.DisableClaimButton = true;
            _notificationService.HideCurrentNotification();
        }

        private void OnRewardIsReadyNotificationReceived()
        {
            // Each reward-ready signal releases at most one queued notification, oldest first; an
            // empty queue makes this a no-op.
            if (_pendingNotifications.TryDequeue(out var model))
            {
                model.NotificationShowingParameters = _notificationShowingParametersModel;
                _teamsEventDispatcher.DispatchNotificationReadyToHandle(model);
            }
        }
        
        /// <summary>
        /// Ends the in-round period for DisableNotifications, while the handle itself stays until
        /// the after-round flow step runs.
        /// </summary>
        private void OnRoundSummaryStarted()
        {
            _inRound = false;
        }
    }
}
