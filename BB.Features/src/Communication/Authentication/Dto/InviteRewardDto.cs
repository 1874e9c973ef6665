/*
 * Holds the credit amount, friend cap and applicable level read for an invite reward.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class InviteRewardDto
    {
        public int creditsAmount;
        public int maxFriends;
        public int applicableLevel;
    }
}
