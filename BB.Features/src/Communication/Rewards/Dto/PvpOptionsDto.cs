/*
 * PvP mini-feature data inside reward options.
 */
using BB.Features.Pvp.Common;

namespace BB.Features.Communication.Rewards.Dto
{
    public class PvpOptionsDto
    {
        public int id;
        public string themeName;
        public PvpItemType itemType;
        public int points;
    }
}
