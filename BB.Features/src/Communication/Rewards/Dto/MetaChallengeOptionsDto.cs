/*
 * Meta challenge data inside reward options.
 */
using BB.Features.MetaChallenge.Common.Communication.Model;

namespace BB.Features.Communication.Rewards.Dto
{
    public class MetaChallengeOptionsDto
    {
        public int id;
        public MetaChallengeItemType item_type;
        public int points;
    }
}
