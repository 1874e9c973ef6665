/*
 * A round returned by spend: its full tier list, the processed tiers with their rewards, the level
 * state and attempt, and brag info that becomes a feed post.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;

namespace BB.Features.Craft.Common.Communication.Dto
{
    internal class CraftProcessedRoundDto
    {
        public int levelAttempt;
        public int roundNumber;
        public string roundThemeName;
        public bool isLevelCompleted;
        public CraftTierDto[] tiers;
        public CraftProcessedTierDto[] processedTiers;
        public BragInfoDto bragInfo;
    }
}
