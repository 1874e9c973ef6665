/*
 * Delivery result for one incentive: success flag, the failure code that selects the error popup,
 * reward, recipient name, Facebook id and avatar.
 */
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar.Models;

namespace BB.Features.DeepLinks.Incentives.Models
{
    public class DeliveredIncentiveModel
    {
        public bool DeliveredSuccess;
        public int NotDeliveredWithCode;
        public RewardModel Reward;
        public string DeliveredToUser;
        public long UserFacebookId;
        public UserAvatarModel Avatar;
    }
}
