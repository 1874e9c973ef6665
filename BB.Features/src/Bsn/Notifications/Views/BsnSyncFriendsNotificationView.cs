/*
 * Notification that shows a friend count, with singular and plural text formats read from the
 * sync_friends_notification config.
 */
using BB.Features.Bsn.Notifications.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Config;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Notifications.Views
{
    internal class BsnSyncFriendsNotificationView : BsnNotificationView, IBsnSyncFriendsNotificationView
    {
        private readonly AbstractTextRendererNode _friendsCount;
        private readonly Config _config;

        public BsnSyncFriendsNotificationView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _friendsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("friends_count_txt");

            _config = LoadConfig<Config>("sync_friends_notification");
        }

        public void SetupView(BsnSyncFriendNotificationModel model)
        {
            // A count of exactly 1 picks SingleInvitationText, and any other count, including 0,
            // picks MultipleInvitationsText. The count string is then given to the text node under
            // that format.
            _friendsCount.TextRenderer.Format = model.FriendsCount == 1 ? _config.SingleInvitationText : _config.MultipleInvitationsText;
            _friendsCount.ChangeText(model.FriendsCount.ToString());
        }

        /// <summary>
        /// Filled by LoadConfig from the sync_friends_notification config; both fields serve as
        /// text formats for the count.
        /// </summary>
        private sealed class Config
        {
            public string SingleInvitationText;
            public string MultipleInvitationsText;
        }
    }
}
