/*
 * Read-only PvP details carried by a reward through RewardOptionsModel.Pvp: id, theme name, item
 * type and points.
 */
using BB.Features.Pvp.Common;

namespace BB.Features.Models.Rewards
{
    public class PvpOptionsModel
    {
        public readonly int Id;
        public readonly string ThemeName;
        public readonly PvpItemType ItemType;
        public readonly int Points;

        public PvpOptionsModel(int id, string themeName, PvpItemType itemType, int points)
        {
            Id = id;
            ThemeName = themeName;
            ItemType = itemType;
            Points = points;
        }
    }
}
