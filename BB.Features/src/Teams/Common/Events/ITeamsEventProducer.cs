/*
 * Declares the listening side of the teams events. Team operations, status changes, badge
 * indications and chat triggers are plain C# events. Kicks, approvals, notifications, rewards and
 * milestones are Core.Events sources, and some of those are HistoricalEventSource. The two enums
 * tag the first argument of TeamOperationCompleted and TeamStatusUpdated.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Teams.RequestsCenter.Models;
using Core.Events;

namespace BB.Features.Teams.Common.Events
{
	public interface ITeamsEventProducer
	{
		event System.Action<TeamOperationEventType, TeamModel> TeamOperationCompleted;
		event System.Action<TeamChangedEventType, string> TeamStatusUpdated;
		event System.Action<TeamBadgeIndicationType, bool> TeamIndicationChanged;
		event System.Action<string> RemoveUserFromTeam;
		event System.Action ShowWelcomeMessage;
		event System.Action LockedBadgeClicked;
		event System.Action<bool> BackgroundSoundStateChanged;
		event System.Action MessagesHistoryUpdate;
		event System.Action SendLastSeenMessages;
		event System.Action<TeamInvitationTemplateModel> CancelInvitation;

		HistoricalEventSource<TeamEventModel> KickedEventSource { get; }
		HistoricalEventSource<TeamEventModel> PrivateTeamRequestApprovedEventSource { get; }
		EventSource<TeamEventModel> PrivateTeamRequestViewedEventSource { get; }
		EventSource<TeamEventModel> KickedEventViewedEventSource { get; }
		
		EventSource<TeamsNotificationModelBase> NotificationReceived { get; }
		EventSource<TeamsInvitesNotificationModel> InvitesNotificationReceived { get; }
		EventSource NotificationDisabled { get; }
		EventSource<TeamsNotificationModelBase> NotificationReadyToHandle { get; }
		HistoricalEventSource SharedGoalReached { get; }
		EventSource RewardIsReadyNotificationReceived { get; }
		EventSource<TeamMilestonesCollectedEventModel> MilestonesCollected { get; }
		EventSource<bool> CollectPopupIsAppearing { get; }
		HistoricalEventSource BadgeReady { get; }
	}

	public enum TeamOperationEventType
	{
		Create,
		Update,
	}

	public enum TeamChangedEventType
	{
		/// <summary>
		/// JoinTeam to SwitchTeam take the values 0 to 3, and the aliases reuse them. A switch can
		/// therefore list only one name of each pair, and ToString on a shared value may return
		/// either name.
		/// </summary>
		JoinTeam,
		LeaveTeam,
		CancelRequest,
		SwitchTeam,
		// The names BB.App's map teams badge reads.
		Joined = JoinTeam,
		Left = LeaveTeam,
		Changed = SwitchTeam,
	}
}
