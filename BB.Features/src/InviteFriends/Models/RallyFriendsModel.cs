/*
 * Holds the friends shown for rallying together with the reward credits. Empty is one shared
 * instance with an empty friends array and zero credits.
 */
using BB.Features.GiftCenter.Models;
using BB.Features.SocialNetwork.Friends.Models;
using Core.Utils;

namespace BB.Features.InviteFriends.Models
{
    public class RallyFriendsModel
    {
        public static readonly RallyFriendsModel Empty = new RallyFriendsModel(Array<FriendViewModel>.Empty, 0);
        
        public readonly FriendViewModel[] Friends;

        public readonly int RewardCredits;

        public RallyFriendsModel(FriendViewModel[] viewModels, int rewardCredits)
        {
            Friends = viewModels;
            RewardCredits = rewardCredits;
        }
    }
}
