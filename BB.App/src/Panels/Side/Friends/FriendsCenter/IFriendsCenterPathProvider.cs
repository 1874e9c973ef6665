/*
 * Supplies asset paths for the friends center panel, its list and invitation templates, its friend
 * and Mitzy dialogs, and its tutorial overlay, bundle and config.
 */
namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public interface IFriendsCenterPathProvider
    {
        string GetPanelPath();

        string GetFriendsListItemPath();

        string GetFriendDialogViewPath();

        string GetMitzyDialogViewPath();

        string GetFriendsInvitationElementPath();

        string GetFriendsInvitationSeparatorPath();

        string GetFriendsInvitationHeaderPath();

        string GetMoreFriendsPath();

        string GetNoRequestsPath();

        string GetTutorialOverlayPath();

        string TutorialBundlePath { get; }

        string GetTutorialConfigPath();
    }
}
