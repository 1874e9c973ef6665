/*
 * Carries the single reward returned for the email verification request.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.User.Model
{
    public class GetEmailVerificationRewardResponse
    {
        public RewardDto reward;
    }
}
