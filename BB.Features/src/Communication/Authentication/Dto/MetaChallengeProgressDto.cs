/*
 * Round progress for a meta challenge with the current reward array and the final one.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MetaChallengeProgressDto
    {
        public int round_progress;
        public RewardDto[] current_rewards;
        public RewardDto[] final_rewards;
    }
}
