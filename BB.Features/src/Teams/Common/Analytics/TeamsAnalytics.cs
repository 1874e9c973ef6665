/*
 * Records teams UI actions for analytics. Most public methods pass one fixed action text to
 * SendUiEvent(string). That method wraps the text in a parameter dictionary for a named custom
 * event on the instrumentation facade and also sends a generated typed event to the event stream.
 * Round-summary methods and the chat-unavailable impression send generated events to the stream
 * only. The round-summary ones are also gated by the feature flag exposed through
 * ITeamsAnalyticsSettings.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Teams.Common.Analytics;
using EventStream;
using static BB.GeneratedEvents;

namespace BB.Features.Teams.Common.Analytics
{
	public class TeamsAnalytics : ITeamsAnalytics
	{
		/// <summary>
		/// This is the custom-event name that the facade receives for every UI action. SendUiEvent
		/// passes the same text as a literal.
		/// </summary>
		private const string UiActionName = "clanAction";

		/// <summary>
		/// This is the dictionary key under which SendUiEvent(string) stores the action text.
		/// </summary>
		private const string ActionParameter = "action";

		/// <summary>
		/// The methods below pass literal strings equal to these constants. Editing a constant
		/// alone therefore does not change what is sent; the literal in the matching method has to
		/// change with it.
		/// </summary>
		private const string MainTeamScreenOpened = "CLANS Main lobby";

		/// <summary>
		/// This holds the same text as TeamInfoMemberInfoClicked.
		/// </summary>
		private const string MainTeamScreenMemberProfileOpened = "CLANS Main lobby clan member profile";

		private const string MemberProfileAddFriendClicked = "CLANS Main lobby clan member profile add friend";

		private const string TeamInfoMemberLeaveClicked = "CLANS TEAM INFO - LEAVE TEAM (Regular User)";

		private const string TeamInfoAdminLeaveClicked = "CLANS TEAM INFO - ADMIN - LEAVE TEAM";

		private const string MainTeamScreenContextMenuClicked = "CLANS Main lobby - menu";

		private const string MainTeamScreenContextMenuTeamInfoClicked = "CLANS Main lobby - menu - team info";

		private const string MainTeamScreenContextMenuBrowseTeamsClicked = "CLANS Main lobby - menu - browse teams";

		private const string MainTeamScreenContextMenuHelpClicked = "CLANS Main lobby - menu - help";

		private const string MainTeamScreenCloseClicked = "CLANS Main lobby - exit";

		private const string MainTeamScreenInviteClicked = "CLANS Main lobby - invite players";

		private const string InviteScreenInviteClicked = "CLANS INVITE A FRIEND";

		private const string MainTeamScreenRequestCenterClicked = "CLANS Main lobby - invitations to join other teams";

		private const string TeamInfoScreenAdminOpened = "CLANS Main lobby - TEAM INFO ADMIN";

		private const string TeamBadgeClicked = "CLANS enter lobby";

		private const string JoinTeamPopupInvitationsClicked = "CLANS CREATE/ FIND TEAM - INVITATION ICON";

		private const string TeamInvitationsOpened = "CLANS INVITATIONS";

		private const string TeamInvitationsAskToJoinClicked = "CLANS INVITATIONS - Request to Join (Private Team)";

		private const string TeamInvitationsJoinClicked = "CLANS INVITATIONS - Join a team (Public Team)";

		private const string TeamInvitationsTeamInfoClicked = "CLANS INVITATIONS - CLAN INFO (Team Info)";

		private const string TeamInfoJoinClicked = "CLANS INVITATIONS - CLAN INFO - Join Team (Public Team)";

		private const string TeamInfoAskToJoinClicked = "CLANS INVITATIONS - CLAN INFO - 'Ask To Join' Team (Private Team)";

		private const string TeamInvitationsRemoveInvitationClicked = "CLANS INVITATIONS - remove from view";

		private const string TeamRequestsTabClicked = "CLANS REQUESTS CLICK";

		private const string TeamRequestsApproveRequestClicked = "CLANS REQUESTS APPROVE";

		private const string TeamRequestsDeclineRequestClicked = "CLANS REQUESTS DECLINE";

		private const string JoinTeamCreateClicked = "CLANS CREATE/ FIND TEAM - CREATE TEAM";

		private const string JoinTeamClosed = "CLANS CREATE/ FIND TEAM - EXIT ICON";

		private const string JoinTeamFindClicked = "CLANS CREATE/ FIND TEAM - FIND TEAM";

		private const string CreateTeamProfileNextClicked = "CLANS CREATE TEAM FLOW - PROFILE - NEXT";

		private const string CreateTeamLogoNextClicked = "CLANS CREATE TEAM FLOW - LOGO - NEXT";

		private const string CreateTeamCreateClicked = "CLANS CREATE TEAM FLOW - Settings - Create team";

		private const string GoToFamilyClicked = "CLANS USER GOT REQUEST APPROVAL - GO TO FAMILY";

		private const string FindTeamSearchClicked = "CLANS Find a team - search - click at 'Go' button";

		private const string FindTeamAskToJoinClicked = "CLANS Find a team - ask to join";

		private const string FindTeamJoinClicked = "CLANS Find a team - join a team";

		private const string FindTeamLoadMoreClicked = "CLANS Find a team - Refresh - Load More";

		private const string SwitchTeamPublicFlow1Impression = "CLANS Join pubic team - replace team popup";

		private const string SwitchTeamPublicFlowYesClicked = "CLANS Join pubic team - replace team popup - yes";

		private const string SwitchTeamPublicFlowNoClicked = "CLANS Join pubic team - replace team popup - no";

		private const string SwitchTeamPrivateFlowAskAnywayClicked = "CLANS JOIN A TEAM - PRIVATE TEAM - ASK ANYWAY";

		private const string SwitchTeamPrivateFlowCancelClicked = "CLANS JOIN A TEAM - PRIVATE TEAM - CANCEL";

		private const string EditTeamProfileNextClicked = "CLANS ADMIN EDIT TEAM PROFILE FIRST STEP - NEXT";

		private const string EditTeamLogoNextClicked = "CLANS ADMIN EDIT TEAM LOGO SECOND STEP - NEXT";

		private const string EditTeamSettingsSaveClicked = "CLANS ADMIN EDIT TEAM SETTINGS THIRD STEP - SAVE";

		private const string TeamInfoAdminMemberInfoClicked = "CLANS Main lobby - TEAM INFO ADMIN - Clicked member";

		private const string TeamInfoAdminMemberRemoveClicked = "CLANS Main lobby - TEAM INFO ADMIN - member REMOVE FROM TEAM";

		private const string TeamInfoAdminMemberRemoveConfirmClicked = "CLANS Main lobby - TEAM INFO ADMIN - member remove from team - final remove";

		private const string TeamInfoAdminMemberRemoveCancelClicked = "CLANS Main lobby - TEAM INFO ADMIN - member remove from team - cancel";

		private const string TeamInfoAdminMemberAddFriendClicked = "CLANS Main lobby - TEAM INFO ADMIN - member add a friend";

		private const string TeamTutorialBlastClicked = "CLANS TUTORIAL - Have a Blast";

		private const string TeamInfoMembersGroupClicked = "CLANS Main lobby clicked on clan members";

		private const string TeamInfoMemberInfoClicked = "CLANS Main lobby clan member profile";

		/// <summary>
		/// Receives a named custom event with a parameter dictionary for each UI action.
		/// </summary>
		private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

		/// <summary>
		/// Receives generated typed events. It is the only sink for round-summary and chat events.
		/// </summary>
		private readonly IEventStream _eventStream;

		/// <summary>
		/// Its flag decides whether round-summary events are sent at all.
		/// </summary>
		private readonly ITeamsAnalyticsSettings _analyticsSettings;

		public TeamsAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, IEventStream eventStream, ITeamsAnalyticsSettings analyticsSettings)
		{
			_gameInstrumentationFacade = gameInstrumentationFacade;
			_eventStream = eventStream;
			_analyticsSettings = analyticsSettings;
		}

		/// <summary>
		/// Each parameterless method from here passes a single fixed text to SendUiEvent(string).
		/// One call therefore yields one facade event and one stream event, both built from that
		/// text.
		/// </summary>
		public void SendTeamInfoScreenAdminOpenedImpression()
		{
			SendUiEvent("CLANS Main lobby - TEAM INFO ADMIN");
		}

		public void SendMainTeamScreenRequestCenterButtonClicked()
		{
			SendUiEvent("CLANS Main lobby - invitations to join other teams");
		}

		public void SendTeamInviteScreenInviteButtonClicked()
		{
			SendUiEvent("CLANS INVITE A FRIEND");
		}

		public void SendMainTeamScreenInviteButtonClicked()
		{
			SendUiEvent("CLANS Main lobby - invite players");
		}

		public void SendMainTeamScreenCloseButtonClicked()
		{
			SendUiEvent("CLANS Main lobby - exit");
		}

		public void SendMainTeamScreenContextMenuHelpButtonClicked()
		{
			SendUiEvent("CLANS Main lobby - menu - help");
		}

		public void SendMainTeamScreenContextMenuBrowseTeamsButtonClicked()
		{
			SendUiEvent("CLANS Main lobby - menu - browse teams");
		}

		public void SendMainTeamScreenContextMenuTeamInfoButtonClicked()
		{
			SendUiEvent("CLANS Main lobby - menu - team info");
		}

		public void SendMainTeamScreenContextMenuButtonClicked()
		{
			SendUiEvent("CLANS Main lobby - menu");
		}

		/// <summary>
		/// This sends the same text as SendTeamInfoMemberInfoClicked, so the two calls produce
		/// identical events and cannot be told apart afterwards.
		/// </summary>
		public void SendTeamMemberProfileClicked()
		{
			SendUiEvent("CLANS Main lobby clan member profile");
		}

		public void SendTeamInfoAdminLeaveButtonClicked()
		{
			SendUiEvent("CLANS TEAM INFO - ADMIN - LEAVE TEAM");
		}

		public void SendTeamInfoMemberLeaveButtonClicked()
		{
			SendUiEvent("CLANS TEAM INFO - LEAVE TEAM (Regular User)");
		}

		public void SendMemberProfileAddFriendButtonClicked()
		{
			SendUiEvent("CLANS Main lobby clan member profile add friend");
		}

		/// <summary>
		/// This is an impression rather than a click, yet it goes through the same UI-action path
		/// and event name as clicks.
		/// </summary>
		public void SendMainTeamScreenImpression()
		{
			SendUiEvent("CLANS Main lobby");
		}

		public void SendTeamBadgeClicked()
		{
			SendUiEvent("CLANS enter lobby");
		}

		/// <summary>
		/// The three edit-team steps (profile, logo, settings save) each send a separate action, so
		/// a flow can be traced step by step.
		/// </summary>
		public void SendEditTeamProfileNextClicked()
		{
			SendUiEvent("CLANS ADMIN EDIT TEAM PROFILE FIRST STEP - NEXT");
		}

		public void SendEditTeamLogoNextClicked()
		{
			SendUiEvent("CLANS ADMIN EDIT TEAM LOGO SECOND STEP - NEXT");
		}

		public void SendEditTeamSettingsSaveClicked()
		{
			SendUiEvent("CLANS ADMIN EDIT TEAM SETTINGS THIRD STEP - SAVE");
		}

		public void SendTeamInfoAdminMemberInfoClicked()
		{
			SendUiEvent("CLANS Main lobby - TEAM INFO ADMIN - Clicked member");
		}

		/// <summary>
		/// The remove flow sends one action when removal is requested and another for the final
		/// confirm or the cancel.
		/// </summary>
		public void SendTeamInfoAdminMemberRemoveClicked()
		{
			SendUiEvent("CLANS Main lobby - TEAM INFO ADMIN - member REMOVE FROM TEAM");
		}

		public void SendTeamInfoAdminMemberRemoveConfirmClicked()
		{
			SendUiEvent("CLANS Main lobby - TEAM INFO ADMIN - member remove from team - final remove");
		}

		public void SendTeamInfoAdminMemberRemoveCancelClicked()
		{
			SendUiEvent("CLANS Main lobby - TEAM INFO ADMIN - member remove from team - cancel");
		}

		public void SendTeamInfoAdminMemberAddFriendClicked()
		{
			SendUiEvent("CLANS Main lobby - TEAM INFO ADMIN - member add a friend");
		}

		/// <summary>
		/// This is the impression for the invitations list; the actions from the same screen follow
		/// below.
		/// </summary>
		public void SendTeamInvitationsImpression()
		{
			SendUiEvent("CLANS INVITATIONS");
		}

		public void SendTeamInvitationsAskToJoinClicked()
		{
			SendUiEvent("CLANS INVITATIONS - Request to Join (Private Team)");
		}

		public void SendTeamInvitationsJoinClicked()
		{
			SendUiEvent("CLANS INVITATIONS - Join a team (Public Team)");
		}

		public void SendTeamInvitationsTeamInfoClicked()
		{
			SendUiEvent("CLANS INVITATIONS - CLAN INFO (Team Info)");
		}

		public void SendTeamInfoJoinClicked()
		{
			SendUiEvent("CLANS INVITATIONS - CLAN INFO - Join Team (Public Team)");
		}

		public void SendTeamInfoAskToJoinClicked()
		{
			SendUiEvent("CLANS INVITATIONS - CLAN INFO - 'Ask To Join' Team (Private Team)");
		}

		public void SendTeamInvitationsRemoveInvitationClicked()
		{
			SendUiEvent("CLANS INVITATIONS - remove from view");
		}

		/// <summary>
		/// These request-tab actions carry no data about which request was approved or declined;
		/// only the fixed text is sent.
		/// </summary>
		public void SendTeamRequestsTabClicked()
		{
			SendUiEvent("CLANS REQUESTS CLICK");
		}

		public void SendTeamRequestsApproveRequestClicked()
		{
			SendUiEvent("CLANS REQUESTS APPROVE");
		}

		public void SendTeamRequestsDeclineRequestClicked()
		{
			SendUiEvent("CLANS REQUESTS DECLINE");
		}

		/// <summary>
		/// These are actions from the create/find team popup, including its exit icon.
		/// </summary>
		public void SendJoinTeamPopupInvitationsClicked()
		{
			SendUiEvent("CLANS CREATE/ FIND TEAM - INVITATION ICON");
		}

		public void SendJoinTeamPopupCreateButtonClicked()
		{
			SendUiEvent("CLANS CREATE/ FIND TEAM - CREATE TEAM");
		}

		public void SendJoinTeamPopupClosed()
		{
			SendUiEvent("CLANS CREATE/ FIND TEAM - EXIT ICON");
		}

		public void SendJoinTeamPopupFindButtonClicked()
		{
			SendUiEvent("CLANS CREATE/ FIND TEAM - FIND TEAM");
		}

		/// <summary>
		/// The create-team flow mirrors the edit flow above: profile next, logo next, then create.
		/// </summary>
		public void SendCreateTeamProfilePageNextButtonClicked()
		{
			SendUiEvent("CLANS CREATE TEAM FLOW - PROFILE - NEXT");
		}

		public void SendCreateTeamLogoPageNextButtonClicked()
		{
			SendUiEvent("CLANS CREATE TEAM FLOW - LOGO - NEXT");
		}

		public void SendCreateTeamCreateButtonClicked()
		{
			SendUiEvent("CLANS CREATE TEAM FLOW - Settings - Create team");
		}

		public void SendGoToFamilyButtonClicked()
		{
			SendUiEvent("CLANS USER GOT REQUEST APPROVAL - GO TO FAMILY");
		}

		/// <summary>
		/// These are find-team actions. The search click records no search text.
		/// </summary>
		public void SendFindTeamSearchButtonClicked()
		{
			SendUiEvent("CLANS Find a team - search - click at 'Go' button");
		}

		public void SendFindTeamAskToJoinButtonClicked()
		{
			SendUiEvent("CLANS Find a team - ask to join");
		}

		public void SendFindTeamJoinButtonClicked()
		{
			SendUiEvent("CLANS Find a team - join a team");
		}

		public void SendFindTeamLoadMoreButtonClicked()
		{
			SendUiEvent("CLANS Find a team - Refresh - Load More");
		}

		/// <summary>
		/// The switch-team flow has a public-team branch (impression, yes, no) and a private-team
		/// branch (ask anyway, cancel).
		/// </summary>
		public void SendSwitchTeamPublicFlowImpression()
		{
			SendUiEvent("CLANS Join pubic team - replace team popup");
		}

		public void SendSwitchTeamPublicFlowYesButtonClicked()
		{
			SendUiEvent("CLANS Join pubic team - replace team popup - yes");
		}

		public void SendSwitchTeamPublicFlowNoButtonClicked()
		{
			SendUiEvent("CLANS Join pubic team - replace team popup - no");
		}

		public void SendSwitchTeamPrivateFlowAskAnywayButtonClicked()
		{
			SendUiEvent("CLANS JOIN A TEAM - PRIVATE TEAM - ASK ANYWAY");
		}

		public void SendSwitchTeamPrivateFlowCancelButtonClicked()
		{
			SendUiEvent("CLANS JOIN A TEAM - PRIVATE TEAM - CANCEL");
		}

		public void SendTeamTutorialBlastButtonClicked()
		{
			SendUiEvent("CLANS TUTORIAL - Have a Blast");
		}

		/// <summary>
		/// The text is identical to that of SendTeamMemberProfileClicked.
		/// </summary>
		public void SendTeamInfoMemberInfoClicked()
		{
			SendUiEvent("CLANS Main lobby clan member profile");
		}

		public void SendTeamInfoMembersGroupClicked()
		{
			SendUiEvent("CLANS Main lobby clicked on clan members");
		}

		/// <summary>
		/// When the flag is off, nothing is sent. When it is on, only the event stream gets an
		/// event, and the event carries playerRoundId; the instrumentation facade is never called.
		/// </summary>
		public void SendTeamsRoundSummaryDataReceived(string playerRoundId)
		{
			if (_analyticsSettings.IsRoundSummaryAnalyticsFeatureActive)
			{
				SendUiEvent(TEAMS_ROUND_SUMMARY_DATA_RECEIVED(playerRoundId));
			}
		}

		/// <summary>
		/// This is gated and routed like the data-received event, with the same round id so both
		/// can be matched.
		/// </summary>
		public void SendTeamsRoundSummaryAnimationShowed(string playerRoundId)
		{
			if (_analyticsSettings.IsRoundSummaryAnalyticsFeatureActive)
			{
				SendUiEvent(TEAMS_ROUND_SUMMARY_ANIMATION_SHOWED(playerRoundId));
			}
		}

		/// <summary>
		/// A failed animation is reported under the same flag, so with the flag off neither success
		/// nor failure is recorded.
		/// </summary>
		public void SendTeamsRoundSummaryAnimationFailedToShow(string playerRoundId)
		{
			if (_analyticsSettings.IsRoundSummaryAnalyticsFeatureActive)
			{
				SendUiEvent(TEAMS_ROUND_SUMMARY_ANIMATION_FAILED_TO_SHOW(playerRoundId));
			}
		}

		/// <summary>
		/// No flag gates this event, and it goes only to the event stream.
		/// </summary>
		public void SendTeamsChatIsUnavailableImpression()
		{
			SendUiEvent(TEAMS_CHAT_IS_UNAVAILABLE());
		}

		/// <summary>
		/// The action text is used twice: as the single "action" entry of the facade parameters and
		/// as the argument of TEAMS_ACTION. For example, "CLANS REQUESTS APPROVE" becomes { action:
		/// "CLANS REQUESTS APPROVE" } plus TEAMS_ACTION("CLANS REQUESTS APPROVE").
		/// </summary>
		private void SendUiEvent(string action)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object> { 
			{
				"action",
				action
			} };
			SendUiEvent(dictionary, TEAMS_ACTION(action));
		}

		/// <summary>
		/// The facade is called first, then the event stream. SendAsync is not awaited, so this
		/// method returns without waiting on the stream.
		/// </summary>
		private void SendUiEvent(Dictionary<string, object> parameters, Event eventStreamEvent)
		{
			_gameInstrumentationFacade.SendCustomEvent("clanAction", parameters);
			_eventStream.SendAsync(eventStreamEvent);
		}

		/// <summary>
		/// This stream-only overload serves the generated events that have no facade counterpart.
		/// </summary>
		private void SendUiEvent(Event eventStreamEvent)
		{
			_eventStream.SendAsync(eventStreamEvent);
		}
	}
}
