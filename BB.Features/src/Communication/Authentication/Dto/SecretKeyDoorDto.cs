/*
 * One door's reward, biggest-reward and won flags, and a message.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class SecretKeyDoorDto
    {
        public RewardDto reward;
        public bool is_biggest_reward;
        public string message;
        public bool is_won;
    }
}
