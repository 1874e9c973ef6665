/*
 * Pirate mini-game: picked and unpicked rewards, map bar and rewards, pick time limits and tiers.
 * Picked and non-picked lists are kept apart.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PirateMinigameDto
    {
        public RewardDto[] pickedRewards;
        public RewardDto[] nonPickedRewards;
        public PirateMapProgressBarDto map;
        public RewardDto[] mapRewards;
        public PirateMinigameTimeLimitDto timeLimit;
        public PirateTierDto[] tiers;
    }
}
