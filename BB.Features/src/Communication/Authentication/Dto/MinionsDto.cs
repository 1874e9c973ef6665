/*
 * Skin name, notification flag and rewards for the minions feature.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MinionsDto
    {
        public string skinName;
        public bool isNotificationActive;
        public RewardDto[] rewards;
    }
}
