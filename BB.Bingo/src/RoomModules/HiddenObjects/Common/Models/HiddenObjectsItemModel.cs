/*
 * Immutable pairing of a hidden objects item type with its amount, held as a long.
 */
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Models;

namespace BB.Bingo.RoomModules.HiddenObjects.Common.Models
{
    internal class HiddenObjectsItemModel
    {
        public readonly HiddenObjectsItemType ItemType;
        public readonly long Amount;

        public HiddenObjectsItemModel(HiddenObjectsItemType itemType, long amount)
        {
            ItemType = itemType;
            Amount = amount;
        }
    }
}
