#nullable enable
using BB.Features.Bsn.Shared.Models;

namespace BB.Features.Bsn.Shared.Views
{
    /// <summary>
    /// Handles clicks from an invitation row.
    /// </summary>
    public interface IFriendsCenterInvitationElementTemplateViewObserver
    {
        /// <summary>
        /// Both the view and the model are passed, so the handler can disable the row's buttons
        /// during the request.
        /// </summary>
        void OnAcceptClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model);
        void OnDeclineClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model);
        void OnAvatarClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model);
    }
}
