/*
 * Blast mini-feature data inside reward options.
 */
using BB.Features.Blast.Common.Models;

namespace BB.Features.Communication.Rewards.Dto
{
    public class BlastOptionsDto
    {
        public int id;
        public int theme_id;
        public BlastItemType item_type;
        public int points;
    }
}
