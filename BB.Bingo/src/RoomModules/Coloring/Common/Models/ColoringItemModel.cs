using BB.Features.Coloring.Common.Models;

namespace BB.Bingo.RoomModules.Coloring.Common.Models
{
    /// <summary>
    /// One row of the round summary: the amount of one kind of coloring item won in the round.
    /// </summary>
    internal class ColoringItemModel
    {
        public readonly ColoringItemType Type;
        public readonly long Amount;

        public ColoringItemModel(ColoringItemType type, long amount)
        {
            Type = type;
            Amount = amount;
        }
    }
}
