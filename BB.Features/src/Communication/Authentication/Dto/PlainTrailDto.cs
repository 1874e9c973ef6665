/*
 * Plain trail payload: skin, tiers, progress and mini-game result.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlainTrailDto
    {
        public string skinName;
        public PlainTrailTierDto[] tiers;
        public PlainTrailProgressDto progress;
        public PlainTrailMiniGameDto miniGame;
    }
}
