/*
 * Config entry that records, for one challenge id, whether its tutorial has been shown.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.MetaChallenge.Common 
{
    public class MetaChallengeTutorialConfig : GameConfigBase {

        public int metaChallengeId;
        public bool IsTutorialShown;

    }
}
