/*
 * Declares one Dispatch method per teams event. These cover team created or updated, join, leave,
 * switch and cancel by team id, kicks and approvals as TeamEventModel, badge indications,
 * notifications, milestones, chat triggers and invitation cancelling. ITeamsEventProducer exposes
 * events and sources whose names match most of these methods.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Teams.RequestsCenter.Models;

namespace BB.Features.Teams.Common.Events
{
	public interface ITeamsEventDispatcher
	{
		void DispatchBackgroundSoundStateChanged(bool play);
		void DispatchTeamCreated(TeamModel teamModel);
		void DispatchTeamUpdated(TeamModel teamModel);
		/// <summary>
		/// Join, cancel-request and switch carry the team id, while leave carries nothing.
		/// </summary>
		void DispatchJoinTeam(string teamId);
		void DispatchCancelRequestTeam(string teamId);
		void DispatchLeaveTeam();
		void DispatchSwitchTeam(string teamId);
		void DispatchKickedEvent(TeamEventModel teamEvent);
		void DispatchPrivateTeamRequestApproved(TeamEventModel teamEvent);
		void DispatchRemoveUserFromTeam(string userId);
		void DispatchPrivateTeamRequestViewed(TeamEventModel teamEvent);
		void DispatchKickedEventViewed(TeamEventModel teamEvent);
		void DispatchShowWelcomeMessage();
		void DispatchTeamIndicationChanged(TeamBadgeIndicationType type, bool isVisible);
		void DispatchLockedBadgeClicked();
		void DispatchNotificationReceived(TeamsNotificationModelBase notificationModel);
		void DispatchInvitesNotificationReceived(TeamsInvitesNotificationModel notificationModel);
		void DispatchNotificationsDisabled();
		void DispatchNotificationReadyToHandle(TeamsNotificationModelBase notificationModel);
		void DispatchSharedGoalReached();
		void DispatchRewardIsReadyNotificationReceived();
		void DispatchMilestonesCollected(TeamMilestonesCollectedEventModel model);
		void DispatchSendLastSeenChatMessages();
		void DispatchUpdateMessagesHistoryChat();
		/// <summary>
		/// The flag tells whether the collect popup being shown belongs to the previous cycle.
		/// </summary>
		void DispatchCollectPopupIsShown(bool isPreviousCycle);
		void DispatchCancelInvitation(TeamInvitationTemplateModel invitationModel);
	}
}
