/*
 * Maps an instance name to one reward entry.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGamePrizeDto
    {
        public string instanceName;
        public RewardDto rewards;
    }
}
