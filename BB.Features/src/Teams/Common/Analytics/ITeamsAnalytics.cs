/*
 * Declares one method per teams analytics event: screen impressions and button clicks across the
 * main team screen, team info, invitations, requests, join, create, find, switch and edit flows,
 * plus round summary and chat availability events. Every method returns void, and only the three
 * round summary methods take a string argument.
 */
namespace BB.Features.Teams.Common.Analytics
{
    public interface ITeamsAnalytics
    {
        void SendMainTeamScreenImpression();

        void SendMemberProfileAddFriendButtonClicked();

        void SendTeamInfoMemberLeaveButtonClicked();

        void SendTeamInfoAdminLeaveButtonClicked();

        void SendTeamMemberProfileClicked();

        /// <summary>
        /// The context menu button has one further event per menu item: team info, browse teams and
        /// help.
        /// </summary>
        void SendMainTeamScreenContextMenuButtonClicked();

        void SendMainTeamScreenContextMenuTeamInfoButtonClicked();

        void SendMainTeamScreenContextMenuBrowseTeamsButtonClicked();

        void SendMainTeamScreenContextMenuHelpButtonClicked();

        void SendMainTeamScreenCloseButtonClicked();

        void SendMainTeamScreenInviteButtonClicked();

        void SendTeamInviteScreenInviteButtonClicked();

        void SendMainTeamScreenRequestCenterButtonClicked();

        void SendTeamInfoScreenAdminOpenedImpression();

        void SendTeamBadgeClicked();

        /// <summary>
        /// Invitation events cover the list impression and the ask-to-join, join, team info and
        /// remove actions on an invitation.
        /// </summary>
        void SendTeamInvitationsImpression();

        void SendTeamInvitationsAskToJoinClicked();

        void SendTeamInvitationsJoinClicked();

        void SendTeamInvitationsTeamInfoClicked();

        void SendTeamInfoJoinClicked();

        void SendTeamInfoAskToJoinClicked();

        void SendTeamInvitationsRemoveInvitationClicked();

        /// <summary>
        /// Request events cover opening the requests tab, then approving or declining a single
        /// request.
        /// </summary>
        void SendTeamRequestsTabClicked();

        void SendTeamRequestsApproveRequestClicked();

        void SendTeamRequestsDeclineRequestClicked();

        /// <summary>
        /// The join team popup has one event per option and one for closing it.
        /// </summary>
        void SendJoinTeamPopupInvitationsClicked();

        void SendJoinTeamPopupCreateButtonClicked();

        void SendJoinTeamPopupClosed();

        void SendJoinTeamPopupFindButtonClicked();

        /// <summary>
        /// Create flow events follow its pages: profile next, logo next, then create.
        /// </summary>
        void SendCreateTeamProfilePageNextButtonClicked();

        void SendCreateTeamLogoPageNextButtonClicked();

        void SendCreateTeamCreateButtonClicked();

        void SendGoToFamilyButtonClicked();

        void SendFindTeamSearchButtonClicked();

        void SendFindTeamAskToJoinButtonClicked();

        void SendFindTeamJoinButtonClicked();

        void SendFindTeamLoadMoreButtonClicked();

        /// <summary>
        /// Switch flow events split by team kind: the public flow has an impression plus yes and
        /// no, the private flow has ask anyway and cancel.
        /// </summary>
        void SendSwitchTeamPublicFlowImpression();

        void SendSwitchTeamPublicFlowYesButtonClicked();

        void SendSwitchTeamPublicFlowNoButtonClicked();

        void SendSwitchTeamPrivateFlowAskAnywayButtonClicked();

        void SendSwitchTeamPrivateFlowCancelButtonClicked();

        /// <summary>
        /// Edit flow events mirror the create flow: profile next, logo next, then saving settings.
        /// </summary>
        void SendEditTeamProfileNextClicked();

        void SendEditTeamLogoNextClicked();

        void SendEditTeamSettingsSaveClicked();

        void SendTeamInfoAdminMemberInfoClicked();

        /// <summary>
        /// The admin remove-member click has matching confirm and cancel events.
        /// </summary>
        void SendTeamInfoAdminMemberRemoveClicked();

        void SendTeamInfoAdminMemberRemoveConfirmClicked();

        void SendTeamInfoAdminMemberRemoveCancelClicked();

        void SendTeamInfoAdminMemberAddFriendClicked();

        void SendTeamTutorialBlastButtonClicked();

        void SendTeamInfoMemberInfoClicked();

        void SendTeamInfoMembersGroupClicked();

        /// <summary>
        /// Data received passes a round user result string, while the two animation events pass a
        /// player round id.
        /// </summary>
        void SendTeamsRoundSummaryDataReceived(string roundUserResult);

        void SendTeamsRoundSummaryAnimationShowed(string playerRoundId);

        void SendTeamsRoundSummaryAnimationFailedToShow(string playerRoundId);

        void SendTeamsChatIsUnavailableImpression();
    }
}
