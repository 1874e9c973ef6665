/*
 * Maps friends center assets to paths inside dynamic bundles and reports which bundles the
 * FriendsCenter checkpoint needs. Every view path is built on the fixed friends bundle, while
 * tutorial paths use a separate tutorial bundle. GetBundleIds lists the tutorial bundle only when
 * either tutorial setting is on.
 */
using System.Collections.Generic;
using BB.Features.Bsn;
using BB.Features.Resources.Dynamic;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{

    public class FriendsCenterPathProvider : IFriendsCenterPathProvider, ICheckpointAssetsPathProvider
    {
        private const string BundlePath = "dynamic/features/friend_center/friends";
        private readonly IBingoSocialNetworkSettings _settings;

        public FriendsCenterPathProvider(IBingoSocialNetworkSettings settings)
        {
            _settings = settings;
        }


        public PackageAttributes.Checkpoints Checkpoint => PackageAttributes.Checkpoints.FriendsCenter;
        
        /// <summary>
        /// Yields lazily, so the settings are read each time the sequence is enumerated; the
        /// friends bundle always comes first.
        /// </summary>
        public IEnumerable<string> GetBundleIds()
        {
            yield return BundlePath;
            
            if (_settings.IsFriendCenterTutorialAvailable || _settings.IsSearchFriendsTutorialAvailable)
            {
                yield return TutorialBundlePath;
            }
        }
        public string TutorialBundlePath => "dynamic/features/friend_center/tutorial";

        public string GetPanelPath() => BundlePath + "/friends_bar@.object";
        public string GetFriendsListItemPath() => BundlePath + "/friend_template.object";
        public string GetFriendDialogViewPath() => BundlePath + "/friend_info_dialog.object";
        public string GetMitzyDialogViewPath() => BundlePath + "/mitzy_info_dialog.object";
        public string GetFriendsInvitationElementPath() => BundlePath + "/friend_request_template.object";
        public string GetFriendsInvitationSeparatorPath() => BundlePath + "/friend_request_divider.object";
        public string GetFriendsInvitationHeaderPath() => BundlePath + "/friend_request_title.object";
        public string GetMoreFriendsPath() => BundlePath + "/more_friends_template.object";
        public string GetNoRequestsPath() => BundlePath + "/no_requests_template.object";

        public string GetTutorialOverlayPath() => TutorialBundlePath + "/tutorial_overlay@.object";
        public string GetTutorialConfigPath() => TutorialBundlePath + "/config.json";
        /// <summary>
        /// The step index is inserted as given, so step 2 gives
        /// "dynamic/features/friend_center/tutorial/friends_tutorial_2.object".
        /// </summary>
        public string GetTutorialStepPath(int stepIndex) => $"{TutorialBundlePath}/friends_tutorial_{stepIndex}.object";
    }
}
