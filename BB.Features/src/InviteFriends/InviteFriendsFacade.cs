/*
 * Holds the friend list shown in the invite popup. It loads a RallyFriendsModel either from the
 * injected provider or from the social network friends API, then filters it by a search string and
 * sorts it into _friends, which GetFriends and FriendsCount expose. Callers must await one of the
 * two load methods before reading the list. Until then GetFriends returns null and FriendsCount is
 * 0.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Communication.Friends;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.InviteFriends.Models;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.Utils;

namespace BB.Features.InviteFriends
{
    public class InviteFriendsFacade : IInviteFriendsFacade
    {
        readonly IInviteFriendsProvider _friendsProvider;
        readonly ISocialNetworkFriendsCenterApi _socialNetworkFriendsCenterApi;
        RallyFriendsModel _rallyFriendsModel;
        FriendViewModel[] _friends;

        public InviteFriendsFacade(IInviteFriendsProvider friendsProvider, ISocialNetworkFriendsCenterApi socialNetworkFriendsCenterApi)
        {
            _friendsProvider = friendsProvider;
            _socialNetworkFriendsCenterApi = socialNetworkFriendsCenterApi;
            // Starts as the empty model, so RewardCredits can be read before any load.
            _rallyFriendsModel = RallyFriendsModel.Empty;
        }
        
        public int FriendsCount => _friends?.Length ?? 0;
        
        public int RewardCredits => _rallyFriendsModel.RewardCredits;
        
        public FriendViewModel[] GetFriends()
            => _friends;

        public async Task UpdateFriendsByTabAsync(InvitePopupTab activeInvitePopupTab, string searchString)
        {
            await UpdateFriendsAsync(activeInvitePopupTab);
            _friends = _rallyFriendsModel.Friends.Where(f => SearchPredicate(f, searchString)).OrderBy(m => m, AlphabeticalFriendComparer.Default).ToArray();
        }
        
        /// <summary>
        /// Selected friends are always kept, and a null or whitespace search keeps everyone.
        /// Otherwise the full name must contain the search text, ignoring case under the current
        /// culture, so "ann" matches "Joanna Lee".
        /// </summary>
        public bool SearchPredicate(FriendViewModel friend, string searchString)
        {
            if (friend.IsSelected)
                return true;
            
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            
            return friend.FullName.IndexOf(searchString, System.StringComparison.CurrentCultureIgnoreCase) > -1;
        }
        
        public async Task GetNfcRallyFriendsAsync(int loadSize, string searchString)
        {
            _rallyFriendsModel = await _socialNetworkFriendsCenterApi.GetRallyFriendsModelAsync(loadSize);
            
            // Unlike the tab path, this sorts by UserName with DefaultAlphabeticalComparer rather
            // than sorting whole models with AlphabeticalFriendComparer.
            _friends = _rallyFriendsModel.Friends.Where(f => SearchPredicate(f, searchString)).OrderBy(m => m.UserName, new DefaultAlphabeticalComparer()).ToArray();
        }
        
        async Task UpdateFriendsAsync(InvitePopupTab activeInvitePopupTab)
        {
            // The invite tab gets an empty model, and every other tab loads through the provider.
            if (activeInvitePopupTab == InvitePopupTab.InviteFriendsTab)
            {
                _rallyFriendsModel = RallyFriendsModel.Empty;
            }
            else
            {
                _rallyFriendsModel = await _friendsProvider.GetRallyAsync();
            }
        }
    }
}
