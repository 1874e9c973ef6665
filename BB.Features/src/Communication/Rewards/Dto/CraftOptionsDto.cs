/*
 * Craft mini-feature data inside reward options.
 */
using BB.Features.Craft.Common.Models;

namespace BB.Features.Communication.Rewards.Dto
{
    public class CraftOptionsDto
    {
        public int id;
        public string themeName;
        public CraftItemType itemType;
        public int points;
    }
}
