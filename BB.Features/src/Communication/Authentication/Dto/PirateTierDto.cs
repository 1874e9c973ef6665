/*
 * A numbered tier with its map rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PirateTierDto
    {
        public int number;
        public RewardDto[] mapRewards;
    }
}
