/*
 * Read-only reward entry that pairs an item type code with an amount, fed to PvpSummaryView's item
 * icons.
 */
namespace BB.Bingo.RoomModules.Pvp.Common.Models
{
    internal class PvpItemModel
    {
        public readonly int Type;
        public readonly int Amount;

        public PvpItemModel(int type, int amount)
        {
            Type = type;
            Amount = amount;
        }
    }
}
