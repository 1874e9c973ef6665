using BB.Features.Craft.Common.Models;

namespace BB.Bingo.RoomModules.Craft.RoundSummary.Models
{
    /// <summary>
    /// Immutable pair of a won item's amount and tier, filled once in the constructor.
    /// </summary>
    internal class CraftItemModel
    {
        public readonly int Amount;
        public readonly CraftItemType Type;

        public CraftItemModel(int amount, CraftItemType type)
        {
            Amount = amount;
            Type = type;
        }
    }
}
