/*
 * Builds the friend list for the gift center. UpdateFriendsAsync fetches friends from the provider
 * for a message type, reward type and item, then narrows and orders them with FilterFriends and
 * stores the result in Friends. It then walks that array once to mark friends already sent to,
 * count selectable entries, attach restriction text and decide on social icons. The summary flags
 * and FilteredFriendsCount are meant to be read after the awaited call finishes. FilterFriends and
 * SearchPredicate are static and keep no state; SearchPredicate is used only when a search is
 * active.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Bsn;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Communication;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.GiftCenter.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter
{
    public class FriendsFacade : IFriendsFacade
    {
        private readonly IFriendsProvider _friendsProvider;
        private readonly ISendGiftTextProvider _sendGiftTextProvider;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

        public FriendsFacade(IFriendsProvider friendsProvider,
            ISendGiftTextProvider sendGiftTextProvider,
            IGiftCenterSettings giftCenterSettings,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _friendsProvider = friendsProvider;
            _sendGiftTextProvider = sendGiftTextProvider;
            _giftCenterSettings = giftCenterSettings;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        /// <summary>
        /// Replaced with a new array on every UpdateFriendsAsync and null until the first update
        /// completes.
        /// </summary>
        public FriendViewModel[] Friends { get; private set; }
        public bool AnyGiftedFriends { get; private set; }
        public bool AnyActiveFriends { get; private set; }
        public bool AnyFriends { get; private set; }
        /// <summary>
        /// Number of entries in Friends that are selectable, e.g. 10 friends after filtering with 3
        /// not selectable gives 7.
        /// </summary>
        public int FilteredFriendsCount { get; private set; }

        public async Task UpdateFriendsAsync(MessageType messageType,
            RewardType rewardType,
            GiftableItem giftableItem,
            GiftCenterFriendsFilter friendsFilter,
            bool withSearch,
            string searchString,
            string prioritizeUser,
            bool onlyFbFriends)
        {
            FilteredFriendsCount = 0;
            // Reset here because the loop below only ORs into it, so a stale true would otherwise
            // survive an update that has no gift senders.
            AnyGiftedFriends = false;

            var inGameFriends = await _friendsProvider.GetFriendsAsync(messageType, rewardType, giftableItem);
            
            // The filtered sequence may be deferred; the ToArray on the next line evaluates it
            // once and fixes the order.
            var inGameSortedFilteredFriends = FilterFriends(friendsFilter, inGameFriends, withSearch, searchString, prioritizeUser, onlyFbFriends);
            
            Friends = inGameSortedFilteredFriends.ToArray();
            FilteredFriendsCount = Friends.Length;

            // True when the friends sync phase is off, and always true for requests; with the
            // phase on, a gift message gives false and no friend gets a social icon.
            var anyFriendsPhaseEnabled = !_bingoSocialNetworkSettings.IsAnyFriendsSyncPhaseEnabled ||
                                         messageType == MessageType.Request;

            // All four conditions must hold before any friend can get a social icon; the
            // per-friend Facebook check is applied in the loop.
            var socialFriendsShouldBeAvailable = anyFriendsPhaseEnabled &&
                                                 _giftCenterSettings.SupportsGiftsWithoutSocialFeatures &&
                                                 !_bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive &&
                                                 !_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled;
            
            foreach (var friend in Friends)
            {
                // Set before IsSelectable is read further down in the same iteration.
                friend.IsExcluded = friend.AlreadySent(messageType, rewardType);
                
                if (!friend.IsSelectable)
                {
                    // The count starts at Friends.Length, so each friend that cannot be selected
                    // is subtracted once here.
                    FilteredFriendsCount--;
                }

                AnyGiftedFriends = AnyGiftedFriends || friend.IsGiftSender;
                AnyActiveFriends = AnyActiveFriends || friend.LastActivity > 0;
                if (friend.IsRestricted)
                {
                    // Restriction text is fetched only for restricted friends; others keep
                    // whatever RestrictionDescription they already had.
                    friend.RestrictionDescription = _sendGiftTextProvider.GetRestrictionDescription(friend, rewardType);
                }
                // A null Relations counts as not being a Facebook friend.
                friend.UseSocialIcon = socialFriendsShouldBeAvailable && (friend.Relations?.IsFacebookFriend ?? false);
            }

            //Check for list exact was empty, not filtered list
            AnyFriends = inGameFriends.Length > 0;
        }

        /// <summary>
        /// Applies the category filter, then the optional Facebook-only filter, then orders either
        /// by moving one user to the top when there is no search or by splitting into selected and
        /// matching friends when there is.
        /// </summary>
        private static IEnumerable<FriendViewModel> FilterFriends(GiftCenterFriendsFilter friendsFilter,
            IEnumerable<FriendViewModel> inGameFriends, 
            bool withSearch, string searchString, 
            string prioritizeUser, bool onlyFbFriends)
        {
            var filteredFriends = friendsFilter switch
            {
                GiftCenterFriendsFilter.WhoGiftedMe => inGameFriends.Where(m => m.IsGiftSender),
                GiftCenterFriendsFilter.WhoPlay => inGameFriends.Where(m => m.LastActivity > 0),
                _ => inGameFriends
            };

            if (onlyFbFriends)
            {
                filteredFriends = filteredFriends.Where(x => x.Relations?.IsFacebookFriend ?? false).ToArray();
            }

            if (!withSearch)
            {
                // Without search the provider's order is kept; only the prioritized user, if
                // found, is moved.
                var inGameAllSortedList = filteredFriends.ToList();
                //Prioritize user left on the top
                
                var friendFromTop = inGameAllSortedList.FirstOrDefault(f => f.UserId == prioritizeUser);

                if (friendFromTop != null)
                {
                    // Remove followed by Insert at 0 moves the friend, e.g. [A, B, C] with C
                    // prioritized becomes [C, A, B].
                    inGameAllSortedList.Remove(friendFromTop);
                    inGameAllSortedList.Insert(0, friendFromTop);
                }

                return inGameAllSortedList;
            }

            // With search, matching friends go to search and non-matching friends that are already
            // selected go to selected so they stay listed; unselected non-matches are dropped.
            var selected = new List<FriendViewModel>();
            var search = new List<FriendViewModel>();
            foreach (var friend in filteredFriends)
            {
                // A friend who matches and is also selected lands only in search, so no one is
                // listed twice.
                if (SearchPredicate(friend, searchString))
                {
                    search.Add(friend);
                }
                else if (friend.IsSelected)
                {
                    selected.Add(friend);
                }
            }

            var comparer = (IComparer<FriendViewModel>) AlphabeticalFriendComparer.Default;
            if (prioritizeUser != null)
            {
                comparer = new PriorityFriendComparer(comparer, new[] { prioritizeUser });
            }

            // Selected non-matches come first, then matches, each group ordered by the comparer;
            // the result is deferred until the caller's ToArray.
            return selected.OrderBy(m => m, comparer).Concat(search.OrderBy(m => m, comparer));
        }

        public static bool SearchPredicate(FriendViewModel friend, string searchString)
        {
            // Case-insensitive substring test in the current culture; an empty searchString gives
            // index 0, so every friend matches.
            return friend.FullName.IndexOf(searchString, System.StringComparison.CurrentCultureIgnoreCase) > -1;
        }
    }
}
