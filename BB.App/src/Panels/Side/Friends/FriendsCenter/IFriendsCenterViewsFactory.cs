/*
 * Creates the friends center panel view, its friend and Mitzy dialogs, and one template view for
 * each list row kind: friend item, invitation element, separator, header, more friends and no
 * requests.
 */
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Features.Bsn.Shared.Views;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public interface IFriendsCenterViewsFactory
    {
        IFriendsCenterView CreateFriendsCenterView();

        IFriendDialogView CreateFriendDialogView();

        IMitzyDialogView CreateMitzyDialogView();

        /// <summary>
        /// The template factories return concrete view classes, while the panel and the two dialogs
        /// are returned as interfaces.
        /// </summary>
        FriendsCenterListTemplateView CreateFriendListItemView();

        FriendsCenterInvitationElementTemplateView CreateFriendsCenterInvitationElementTemplateView();

        FriendsCenterInvitationSeparatorTemplateView CreateFriendsCenterInvitationSeparatorTemplateView();

        FriendsCenterInvitationHeaderTemplateView CreateFriendsCenterInvitationHeaderTemplateView();

        FriendsCenterMoreFriendsTemplateView CreateFriendsCenterMoreFriendsTemplateView();

        FriendsCenterNoRequestsTemplateView CreateNoRequestsTemplateView();
    }
}
