/*
 * Routes team-feature signals from callers to listeners through one object. Each Dispatch method
 * forwards a single call to a single event or event source, and some add an enum that says which
 * kind of change happened. Team operations, status changes, badge flags, sound, chat and
 * invitation triggers go through plain C# events. Notifications, milestones, popups and team event
 * models go through EventSource and HistoricalEventSource properties, each created once with the
 * object. Plain events run their handlers synchronously before the Dispatch call returns.
 */
using System;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Teams.RequestsCenter.Models;
using Core.Events;

namespace BB.Features.Teams.Common.Events
{
    /// <summary>
    /// One object that both raises team events (dispatcher) and exposes them to listeners
    /// (producer). Plain events start with empty handlers so Invoke never sees null.
    /// </summary>
    internal class TeamsEventAggregator : ITeamsEventProducer, ITeamsEventDispatcher
    {
        /// <summary>
        /// Team creation and team updates share this event, and subscribers tell them apart by the
        /// enum: DispatchTeamUpdated(model) arrives as (Update, model).
        /// </summary>
        public event Action<TeamOperationEventType, TeamModel> TeamOperationCompleted = delegate { };
        /// <summary>
        /// This one event carries four status changes. Join, cancel request and switch pass a team
        /// id, but leave passes null, so a handler must check the type before it uses the string.
        /// </summary>
        public event Action<TeamChangedEventType, string> TeamStatusUpdated = delegate { };
        /// <summary>
        /// The bool is the visibility flag, passed straight through from
        /// DispatchTeamIndicationChanged.
        /// </summary>
        public event Action<TeamBadgeIndicationType, bool> TeamIndicationChanged = delegate { };
        /// <summary>
        /// The string here is a user id, not a team id.
        /// </summary>
        public event Action<string> RemoveUserFromTeam = delegate { };
        public event Action ShowWelcomeMessage = delegate { };
        public event Action LockedBadgeClicked = delegate { };
        /// <summary>
        /// Carries the play argument of DispatchBackgroundSoundStateChanged unchanged: true means
        /// play.
        /// </summary>
        public event Action<bool> BackgroundSoundStateChanged = delegate { };
        public event Action MessagesHistoryUpdate = delegate { };
        public event Action SendLastSeenMessages = delegate { };

        /// <summary>
        /// Receives the invitation model exactly as it was given to DispatchCancelInvitation.
        /// </summary>
        public event Action<TeamInvitationTemplateModel> CancelInvitation = delegate { };

        public void DispatchBackgroundSoundStateChanged(bool play)
        {
            // A handler that throws stops the later handlers in the invocation list, and the
            // exception surfaces from this Dispatch call.
            BackgroundSoundStateChanged.Invoke(play);
        }

        public void DispatchTeamCreated(TeamModel teamModel)
        {
            // Create and update differ only in this enum value, and the same model reference
            // reaches every handler.
            TeamOperationCompleted.Invoke(TeamOperationEventType.Create, teamModel);
        }

        public void DispatchTeamUpdated(TeamModel teamModel)
        {
            TeamOperationCompleted.Invoke(TeamOperationEventType.Update, teamModel);
        }

        public void DispatchJoinTeam(string teamId)
        {
            // Join, cancel request and switch all pass the caller's team id under a different type
            // value.
            TeamStatusUpdated.Invoke(TeamChangedEventType.JoinTeam, teamId);
        }
        
        public void DispatchCancelRequestTeam(string teamId)
        {
            TeamStatusUpdated.Invoke(TeamChangedEventType.CancelRequest, teamId);
        }

        /// <summary>
        /// Leaving has no target team, so listeners get null as the id.
        /// </summary>
        public void DispatchLeaveTeam()
        {
            TeamStatusUpdated.Invoke(TeamChangedEventType.LeaveTeam, null);
        }

        public void DispatchSwitchTeam(string teamId)
        {
            // Under SwitchTeam the id passed on is the one the caller gave.
            TeamStatusUpdated.Invoke(TeamChangedEventType.SwitchTeam, teamId);
        }

        public void DispatchRemoveUserFromTeam(string userId)
        {
            // The id is forwarded without any check, so a null from the caller reaches handlers as
            // null.
            RemoveUserFromTeam.Invoke(userId);
        }

        public void DispatchShowWelcomeMessage()
        {
            ShowWelcomeMessage.Invoke();
        }

        public void DispatchTeamIndicationChanged(TeamBadgeIndicationType type, bool isVisible)
        {
            TeamIndicationChanged.Invoke(type, isVisible);
        }
        
        /// <summary>
        /// The Dispatch methods below raise event sources rather than plain events, so subscribers
        /// attach through the exposed properties.
        /// </summary>
        public void DispatchNotificationReceived(TeamsNotificationModelBase notificationModel)
        {
            // The getter-only properties are never replaced, so subscriptions made at any time
            // before this call are still attached when it raises.
            NotificationReceived.Raise(notificationModel);
        }

        public void DispatchInvitesNotificationReceived(TeamsInvitesNotificationModel notificationModel)
        {
            InvitesNotificationReceived.Raise(notificationModel);
        }

        public void DispatchNotificationsDisabled()
        {
            NotificationDisabled.Raise();
        }

        public void DispatchMilestonesCollected(TeamMilestonesCollectedEventModel eventModel)
        {
            MilestonesCollected.Raise(eventModel);
        }

        public void DispatchCollectPopupIsShown(bool isPreviousCycle)
        {
            // The flag reaches listeners of CollectPopupIsAppearing as the previous-cycle
            // indicator, whatever the source is named.
            CollectPopupIsAppearing.Raise(isPreviousCycle);
        }

        public void DispatchKickedEvent(TeamEventModel teamEvent)
        {
            // Kicked events go to a historical source, while DispatchKickedEventViewed below uses
            // a plain EventSource.
            KickedEventSource.Raise(teamEvent);
        }

        public void DispatchPrivateTeamRequestApproved(TeamEventModel teamEvent)
        {
            // Approval uses a historical source, whereas the matching viewed dispatch uses a plain
            // EventSource.
            PrivateTeamRequestApprovedEventSource.Raise(teamEvent);
        }

        public void DispatchPrivateTeamRequestViewed(TeamEventModel teamEvent)
        {
            PrivateTeamRequestViewedEventSource.Raise(teamEvent);
        }

        public void DispatchKickedEventViewed(TeamEventModel teamEvent)
        {
            KickedEventViewedEventSource.Raise(teamEvent);
        }

        public void DispatchLockedBadgeClicked()
        {
            // This plain event takes no arguments; listeners only learn that the click happened.
            LockedBadgeClicked.Invoke();
        }

        public void DispatchNotificationReadyToHandle(TeamsNotificationModelBase notificationModel)
        {
            // Takes the same model type as DispatchNotificationReceived but raises a separate
            // source, so listeners of one do not see the other.
            NotificationReadyToHandle.Raise(notificationModel);
        }

        public void DispatchSharedGoalReached()
        {
            // Has no payload and raises the parameterless historical source.
            SharedGoalReached.Raise();
        }

        public void DispatchRewardIsReadyNotificationReceived()
        {
            RewardIsReadyNotificationReceived.Raise();
        }

        /// <summary>
        /// Calling the delegate directly behaves like Invoke; the empty initial handler keeps it
        /// from being null.
        /// </summary>
        public void DispatchSendLastSeenChatMessages()
        {
            SendLastSeenMessages();
        }

        public void DispatchUpdateMessagesHistoryChat()
        {
            // Uses the same direct delegate call as DispatchSendLastSeenChatMessages.
            MessagesHistoryUpdate();
        }

        public void DispatchCancelInvitation(TeamInvitationTemplateModel invitationModel)
        {
            CancelInvitation.Invoke(invitationModel);
        }

        /// <summary>
        /// The historical sources (kicked, request approved, shared goal, badge ready) are kept
        /// apart from the plain EventSource ones, so late subscribers may be handled differently;
        /// change a type only with its subscribers in mind.
        /// </summary>
        public HistoricalEventSource<TeamEventModel> KickedEventSource { get; } = new HistoricalEventSource<TeamEventModel>();
        public HistoricalEventSource<TeamEventModel> PrivateTeamRequestApprovedEventSource { get; } = new HistoricalEventSource<TeamEventModel>();
        /// <summary>
        /// The viewed sources are plain EventSource, unlike their historical kicked and approved
        /// counterparts.
        /// </summary>
        public EventSource<TeamEventModel> PrivateTeamRequestViewedEventSource { get; } = new EventSource<TeamEventModel>();
        public EventSource<TeamEventModel> KickedEventViewedEventSource { get; } = new EventSource<TeamEventModel>();
        public EventSource<TeamsNotificationModelBase> NotificationReceived { get; } = new EventSource<TeamsNotificationModelBase>();
        public EventSource<TeamsInvitesNotificationModel> InvitesNotificationReceived { get; } = new EventSource<TeamsInvitesNotificationModel>();
        public EventSource NotificationDisabled { get; } = new EventSource();
        public HistoricalEventSource SharedGoalReached { get; } = new HistoricalEventSource();
        public EventSource<TeamsNotificationModelBase> NotificationReadyToHandle { get; } = new EventSource<TeamsNotificationModelBase>();
        public EventSource RewardIsReadyNotificationReceived { get; } = new EventSource();
        public EventSource<TeamMilestonesCollectedEventModel> MilestonesCollected { get; } = new EventSource<TeamMilestonesCollectedEventModel>();
        /// <summary>
        /// The bool carried here is the isPreviousCycle value from DispatchCollectPopupIsShown.
        /// </summary>
        public EventSource<bool> CollectPopupIsAppearing { get; } = new EventSource<bool>();
        /// <summary>
        /// No Dispatch method raises this source here.
        /// </summary>
        public HistoricalEventSource BadgeReady { get; } = new HistoricalEventSource();
    }
}
