/*
 * Two enums: one for how loot info is shown, and one for the screens that host it.
 */
namespace BB.Features.LootInformation
{
    public enum LootInfoMode
    {
        Feature,
        Tooltip
    }

    public enum LootInfoPlace
    {
        UnifiedStore,
        DailyBonus,
        SlotsBigWinWheels
    }
}
