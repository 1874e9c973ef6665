/*
 * Per-incentive payload with the recipient's name, Facebook id, avatar, frame id and the reward
 * delivered.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.DeepLinks.Incentives.Api
{
    public class IncentiveDataDto
    {
        public UserAvatarDto avatar;
        public int frameId;
        public long facebookId;
        public RewardDto reward;
        public string username;
    }
}
