/*
 * Fetches rally friends from the friends API and converts the response into a RallyFriendsModel.
 * Each inclusion's recipient becomes a FriendViewModel in response order, and reward_credits
 * becomes the model's credits.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Friends.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.InviteFriends.Models;

namespace BB.Features.InviteFriends
{
    class InviteFriendsProvider : IInviteFriendsProvider
    {
        readonly IFriendsApi _friendsApi;

        public InviteFriendsProvider(IFriendsApi friendsApi)
        {
            _friendsApi = friendsApi;
        }
        
        public async Task<RallyFriendsModel> GetRallyAsync()
        {
            // Exceptions from the API call propagate to the caller unchanged.
            GetRallyFriendsResponse response = await _friendsApi.GetRallyFriendsAsync();

            FriendViewModel[] friends = response.inclusions
                .Select(f => f.recipient.ToViewModel())
                .ToArray();

            int credits = response.reward_credits;
            return new RallyFriendsModel(friends, credits);
        }
    }
}
