/*
 * A content view whose only member is the InviteClicked event.
 */
using System;
using BB.Assets;

namespace BB.Features.InviteFriends.Views
{
    public interface IFeaturedSystemInviteFriendsPopup : IContentView
    {
        event Action InviteClicked;
    }
}
