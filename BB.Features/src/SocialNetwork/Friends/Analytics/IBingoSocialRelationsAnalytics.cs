/*
 * Analytics contract for the friends and social features. It holds a source enum passed with some
 * events, integer ids for the chat tutorial steps, and one reporting method for each button click,
 * impression, notification or tutorial step. Every method returns void, so a caller gets no result
 * back from reporting.
 */
namespace BB.Features.SocialNetwork.Friends.Analytics
{
    /// <summary>
    /// The members have explicit values starting at 1, so the default value 0 matches no named
    /// source.
    /// </summary>
    public enum BsnFriendsAnalyticsSource
    {
        Chat = 1,
        InvitePopup = 2,
        FriendRequestsTab = 3,
        // BB.App's friends centre requests: the reward shown to a player with no friends.
        NoFriendsReward = 4
    }

    /// <summary>
    /// Integer ids of the chat tutorial steps, numbered 1 to 4. Because they are constants, their
    /// values are compiled into the code that uses them.
    /// </summary>
    public static class ChatTutorialStepIds
    {
        public const int ShowNewLabelStep = 1;
        public const int MitzyIntroductionTutorialStepId = 2;
        public const int AddBlitzyToFriendsStepId = 3;
        public const int ReturnToCityStepId = 4;
    }

    public interface IBingoSocialRelationsAnalytics
    {
        void OpenUserProfileButtonClicked(BsnFriendsAnalyticsSource source);
        /// <summary>
        /// Both the friends-centre click and the requests-tab click carry the count of pending
        /// friend requests as an int.
        /// </summary>
        void OpenFriendsCenterButtonClicked(int pendingFriendRequests);
        void OpenFriendsRequestsTabButtonClicked(int pendingFriendRequests);
        /// <summary>
        /// The invite clicks report where they came from through BsnFriendsAnalyticsSource.
        /// </summary>
        void InviteFbFriendButtonClicked(BsnFriendsAnalyticsSource source);
        void InviteFriendButtonClicked(BsnFriendsAnalyticsSource source);
        void SendSearchFriendsTabIsShownImpression();
        void OpenFriendsCenterButtonWithLabelNewClicked();
        void SendLabelNewShownImpression();
        void SendLabelNewShownFromSearchTutorialImpression();
        void OpenFriendsCenterButtonWithLabelNewForSearchTutorialClicked();
        void SendNotificationDismissClicked();
        /// <summary>
        /// Each tutorial (map, chat, Nfc map and Nfc for existing users) has a pair of methods: one
        /// for a step's click or action and one for its start impression, both keyed by an int step
        /// index.
        /// </summary>
        void MapTutorialStepButtonClicked(int stepIndex);
        void SendMapTutorialStepStartedImpression(int stepIndex);
        void SendChatTutorialUiAction(int stepIndex);
        void SendChatTutorialStepStartedImpression(int stepIndex);
        void SendChatTutorialForceClosedAction();
        void SendNotificationOpenSearchFriendsClicked();
        void SendFriendRequestNotificationImpression();
        void SendFriendApprovalNotificationImpression();
        void SendIgnoreFriendRequestNotification();
        void SendTimeoutNotification();
        void SendNotificationDeclineClicked();
        void SendNotificationAcceptClicked();
        void SendMitzyClicked();
        void SendNotificationSendInviteClicked();
        void OpenConsentPopupImpression();
        void SendConsentButtonClicked();
        void OpenSyncPopupImpression();
        void SyncFriendsButtonClicked();
        void ShowFriendsCenterSyncButtonImpression();
        void FriendsCenterSyncButtonClicked();
        void SendFriendsCenterShownImpression();
        void NfcMapTutorialStepButtonClicked(int stepIndex);
        void SendNfcMapTutorialStepStartedImpression(int stepIndex);
        void NfcTutorialForExistingUserStepButtonClicked(int stepIndex);
        void SendNfcTutorialForExistingUserStepStartedImpression(int stepIndex);
        void SendFriendsCenterEnteredSearchMode();
        /// <summary>
        /// This method takes two strings, a source uuid and a join user id, rather than the
        /// BsnFriendsAnalyticsSource enum that other source-aware methods use.
        /// </summary>
        void SendNewFriendsCenterJoinButtonClicked(string sourceUuid, string joinUserId);
        /// <summary>
        /// The indication is passed as a plain int, not as an enum.
        /// </summary>
        void JoinYourFriendTutorialImpression(int indication);
        void JoinYourFriendTooltipImpression();
        void SendFriendJoinedNotificationImpression();
        void SendNfcFriendNotInCityPopupShownImpression();
    }
}
