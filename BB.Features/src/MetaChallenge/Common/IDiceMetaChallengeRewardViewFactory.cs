/*
 * Builds content views of a given size for a dice meta challenge's reward icon and progress-points
 * reward icon.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.MetaChallenge.Common
{
    public interface IDiceMetaChallengeRewardViewFactory
    {
        IContentView CreateDiceMetaRewardIcon(int metaChallengeId, Size size);
        
        IContentView CreateDiceMetaProgressPointsRewardIcon(int metaChallengeId, Size size);
    }
}
