/*
 * Coloring mini-feature data inside reward options, including the pack key and name.
 */
using BB.Features.Coloring.Common.Models;

namespace BB.Features.Communication.Rewards.Dto
{
    public class ColoringOptionsDto
    {
        public int id;
        public int themeId;
        public ColoringItemType itemType;
        public int points;
        public string packKey;
        public string packName;
    }
}
