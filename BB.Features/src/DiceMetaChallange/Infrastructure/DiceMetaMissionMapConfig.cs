/*
 * Game config that adds a meta challenge id to the base config.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    public class DiceMetaMissionMapConfig : GameConfigBase
    {
        public int metaChallengeId;
    }
}
