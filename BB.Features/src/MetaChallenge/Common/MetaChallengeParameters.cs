/*
 * Immutable pair of the challenge id and the source it was opened from. OpenMetaChallengeCommand
 * builds it, and the controller factory passes it to the new controller.
 */
using BB.Features.MetaChallenge.Common.Analytics;

namespace BB.Features.MetaChallenge.Common
{
    public class MetaChallengeParameters
    {
        public readonly int Id;
        public readonly OpenMetaChallengeSource Source;

        public MetaChallengeParameters(int metaChallengeId, OpenMetaChallengeSource source)
        {
            Id = metaChallengeId;
            Source = source;
        }
    }
}
