/*
 * A content view refreshed with a friend list and a separate int count.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.GiftCenter.Models;

namespace BB.Features.InviteFriends.Views
{
    public interface IFriendsView : IContentView
    {
        void UpdateData(IList<FriendViewModel> friends, int count);
    }
}
