/*
 * Immutable pair of a PickCrab item type and the summed amount won of it in one round.
 */
using BB.Features.PickCrab.Common.Models;

namespace BB.Bingo.RoomModules.PickCrab.RoundSummary.Models
{
    internal class PickCrabItemsModel
    {
        public readonly PickCrabItemType Type;
        public readonly int Amount;
        public PickCrabItemsModel(PickCrabItemType type, int amount)
        {
            Type = type;
            Amount = amount;
        }
    }
}
