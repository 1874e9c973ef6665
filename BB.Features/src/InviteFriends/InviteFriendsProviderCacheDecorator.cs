/*
 * Wraps another IInviteFriendsProvider and memoizes its results per popup tab. The rally list is
 * fetched once and then served from the dictionary for the rest of the decorator's lifetime.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.InviteFriends.Models;

namespace BB.Features.InviteFriends
{
    class InviteFriendsProviderCacheDecorator : IInviteFriendsProvider
    {
        readonly IInviteFriendsProvider _friendsProvider;

        readonly Dictionary<InvitePopupTab, RallyFriendsModel> _cache;

        public InviteFriendsProviderCacheDecorator(IInviteFriendsProvider friendsProvider)
        {
            _friendsProvider = friendsProvider;
            _cache = new Dictionary<InvitePopupTab, RallyFriendsModel>();
        }
        
        public Task<RallyFriendsModel> GetRallyAsync()
            => GetInternalAsync(InvitePopupTab.RallyFriendsTab,() => _friendsProvider.GetRallyAsync());

        async Task<RallyFriendsModel> GetInternalAsync(InvitePopupTab invitePopupTab, System.Func<Task<RallyFriendsModel>> getRallyFriendsFunc)
        {
            // The result is stored only after the awaited call returns, so a thrown exception
            // leaves no entry and the next call fetches again. Nothing ever evicts an entry.
            if (!_cache.TryGetValue(invitePopupTab, out RallyFriendsModel cachedModel))
            {
                cachedModel = await getRallyFriendsFunc();
                _cache[invitePopupTab] = cachedModel;
            }

            return cachedModel;
        }
    }
}
