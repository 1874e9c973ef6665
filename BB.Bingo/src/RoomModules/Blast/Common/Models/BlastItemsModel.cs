/*
 * Immutable pair of a Blast item type and its amount, stored as a long.
 */
namespace BB.Bingo.RoomModules.Blast.Common.Models
{
    using Features.Blast.Common.Models;
    
    internal class BlastItemsModel
    {
        public readonly BlastItemType Type;
        public readonly long Amount;

        public BlastItemsModel(BlastItemType type, long amount)
        {
            Type = type;
            Amount = amount;
        }
    }
}
