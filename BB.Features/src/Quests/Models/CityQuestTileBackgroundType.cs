/*
 * Tile background kinds. None is -1, so Meta, at 0, is the default value.
 */
namespace BB.Features.Quests.Models
{
    public enum CityQuestTileBackgroundType
    {
        None = -1,
        Meta = 0,
        Bingo,
        Slot,
    }
}
