/*
 * Returns the text that describes a friend's gifting restriction for a reward type.
 */
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter {
    public interface ISendGiftTextProvider {
        string GetRestrictionDescription(FriendViewModel model, RewardType rewardType);
    }
}
