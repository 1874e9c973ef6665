/*
 * Event model that carries the meta-challenge type alongside the inherited id.
 */
using BB.Features.MetaChallenge.Common;

namespace BB.Features.SpecialEvents.Infrastructure
{
    internal class MetaChallengeEventModel : SpecialEventModelBase
    {
        public readonly MetaChallengeType Type;

        public MetaChallengeEventModel(int id, MetaChallengeType type) : base(id)
        {
            Type = type;
        }
    }
}
