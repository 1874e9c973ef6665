using BB.Features.Craft.Common.Models;

namespace BB.Bingo.RoomModules.Craft.Common.Models
{
    /// <summary>
    /// Immutable pair of a won item's amount and tier, filled once in the constructor.
    /// </summary>
    public class CraftItemModel
    {
        public readonly int Amount;
        public readonly CraftItemType Type;

        public CraftItemModel(int amount, CraftItemType type)
        {
            Amount = amount;
            Type = type;
        }

        /// <summary>
        /// The form the round summary's states factory calls: the kind first.
        /// </summary>
        public CraftItemModel(CraftItemType type, int amount) : this(amount, type)
        {
        }
    }
}
