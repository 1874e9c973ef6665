/*
 * Builds a meta challenge's reward view by id at a given size.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.MetaChallenge.Common
{
    public interface IMetaChallengeRewardViewFactory
    {
        IContentView Create(int metaChallengeId, Size size);
    }
}
