/*
 * Shows an item icon for a DiceMetaItemType and an amount.
 */
namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary.Views
{
    interface IDiceMetaItemIconComponent
    {
        void SetItem(DiceMetaItemType itemType, int amount);
    }
}
