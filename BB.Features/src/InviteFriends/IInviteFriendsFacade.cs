/*
 * Facade over friend invites. It exposes the friends count and reward credits, returns friend view
 * models, refreshes them per InvitePopupTab and search text, matches friends against a search
 * string, and loads rally friends with a loadSize.
 */
using System.Threading.Tasks;
using BB.Features.GiftCenter.Models;
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.InviteFriends
{
    public interface IInviteFriendsFacade
    {
        int FriendsCount { get; }
        int RewardCredits { get; }

        FriendViewModel[] GetFriends();
        Task UpdateFriendsByTabAsync(InvitePopupTab activeInvitePopupTab, string searchString);
        bool SearchPredicate(FriendViewModel friend, string searchString);
        Task GetNfcRallyFriendsAsync(int loadSize, string searchString);
    }
}
