/*
 * Maps the friends center feature onto asset paths: a main bundle, a tutorial bundle and a
 * separate join tooltip bundle, with each view or config path built by appending a file name to
 * one of these prefixes. As a checkpoint assets provider it reports the FriendCenter checkpoint
 * and the bundle ids to fetch, and it adds the tutorial bundle only when settings enable either
 * tutorial. NewFriendsCenterViewsFactory asks an INewFriendsCenterPathProvider for these paths
 * when it creates views.
 */
using System;
using System.Collections.Generic;
using BB.Features.Resources.Dynamic;
using PackageAttributes;

namespace BB.Features.Bsn.Nfc
{
    public class NewFriendsCenterPathProvider : INewFriendsCenterPathProvider, ICheckpointAssetsPathProvider
    {
        private const string BundlePath = "dynamic/features/friend_center/friends_center";
        /// <summary>
        /// Prefix for the join-to-friend tooltip only: GetBundleIds never yields it, and
        /// GetJoinToFriendTooltipPath is the only member that uses it.
        /// </summary>
        private const string JoinTooltipBundlePath = "dynamic/features/friend_center/fc_join_tooltip";

        public string TutorialBundlePath => "dynamic/features/friend_center/fc_tutorial";

        /// <summary>
        /// The constructor does not call it; it is called each time GetBundleIds is enumerated past
        /// its first id.
        /// </summary>
        private readonly Func<IBingoSocialNetworkSettings> _settingsFactory;

        public NewFriendsCenterPathProvider(Func<IBingoSocialNetworkSettings> settingsFactory)
        {
            _settingsFactory = settingsFactory;
        }

        public Checkpoints Checkpoint => Checkpoints.FriendCenter;
        
        public IEnumerable<string> GetBundleIds()
        {
            // The iterator runs lazily, so the main bundle id comes first and the settings factory
            // is only called when the caller asks for a second element. With both tutorial flags
            // false, the sequence holds only the main bundle.
            yield return BundlePath;
            var settings = _settingsFactory();
            if(settings.IsNewFriendCenterTutorialAvailable ||
               settings.IsNewFriendCenterExistingUserTutorialAvailable)
            {
                yield return TutorialBundlePath;
            }
        }

        /// <summary>
        /// Example: BundlePath plus this suffix gives
        /// dynamic/features/friend_center/friends_center/add_friend_popup.object. The members below
        /// follow the same prefix-plus-file pattern.
        /// </summary>
        public string GetAddFriendsViewPath() => BundlePath + "/add_friend_popup.object";
        public string GetNfcRallyFriendsPopupPath() => BundlePath + "/rally_friends_popup.object";
        public string GetNfcRallyFriendTemplateViewPath() => BundlePath + "/rally_friend_template.object";
        public string GetNewFriendsCenterLoadingBarViewPath() => BundlePath + "/loading_bar.object";
        public string GetRallyInfoTooltipPath() => BundlePath + "/rally_friend_tooltip.object";
        /// <summary>
        /// Tutorial paths sit under TutorialBundlePath, which GetBundleIds lists only when a
        /// tutorial flag is on.
        /// </summary>
        public string GetNewFriendsCenterTutorialConfigPath() => TutorialBundlePath + "/config.json";
        public string GetNewFriendsCenterTutorialMitzyConfigPath() => TutorialBundlePath + "/mitzy_config.json";
        public string GetNewFriendsCenterViewPath() => BundlePath + "/friends_popup.object";
        public string GetNewFriendsCenterFriendTemplateView() => BundlePath + "/friend_template.object";
        public string GetNewFriendsCenterRequestsViewPath() => BundlePath + "/friends_requests_popup.object";
        public string GetFriendInfoDialogPath() => BundlePath + "/friend_info_dialog.object";
        public string GetNewFriendsCenterJoinTooltipPath() => BundlePath + "/join_btn_tooltip.object";
        public string GetNewFriendsCenterTutorialOverlayPath() => TutorialBundlePath + "/tutorial_overlay@.object";
        public string GetMitzyTooltipViewPath() => BundlePath + "/mitzy_tooltip.object";
        public string GetMitzyTooltipContentViewPath() => BundlePath + "/tooltip_content_1.object";

        public string GetFriendsInvitationElementPath() => BundlePath + "/friend_request_template.object";
        public string GetFriendsInvitationSeparatorPath() => BundlePath + "/friend_request_divider.object";
        public string GetFriendsInvitationHeaderPath() => BundlePath + "/friend_request_title.object";
        public string GetMoreFriendsPath() => BundlePath + "/more_friends_template.object";
        public string GetNoRequestsPath() => BundlePath + "/no_requests_template.object";
        public string GetNewFriendsCenterDefaultBannerViewPath() => BundlePath + "/default_promotional_banner.object";

        public string GetSocialButtonTemplateViewPath() => BundlePath + "/fb_button.object";
        
        public string GetNfcFriendNotInCityPopup() => BundlePath + "/join_to_room_popup.object";
        public string GetNewFriendsCenterJoinTutorialTooltipPath() => TutorialBundlePath + "/exist_friends_tutorial_4.object";
        public string GetJoinToFriendTooltipPath() => JoinTooltipBundlePath + "/fc_btn_join_tooltip.object";
    }
}
