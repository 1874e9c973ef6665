/*
 * An event carrying a meta challenge id, its type and an expired flag. The id and the flag are
 * readonly, while Type is a public field that callers can reassign.
 */
using BB.Controllers;
using BB.Features.MetaChallenge.Common;

namespace BB.Features.Events
{
    public class OpenMetaChallengeEvent : IEvent
    {
        public readonly int MetaChallengeId;
        public readonly bool IsExpired;
        public MetaChallengeType Type;

        public OpenMetaChallengeEvent(int metaChallengeId, MetaChallengeType type, bool isExpired)
        {
            MetaChallengeId = metaChallengeId;
            IsExpired = isExpired;
            Type = type;
        }
    }
}
