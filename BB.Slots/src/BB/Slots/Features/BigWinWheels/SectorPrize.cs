/*
 * Mutable state of one sector's prize: a position that is -1 until assigned, a coin amount,
 * awarded and locked flags, and an optional collection item, with HasItem true once an item is
 * set.
 */
using BB.Features.Models.Collections;

namespace BB.Slots.Features.BigWinWheels
{
    internal class SectorPrize
    {
        public int Position = -1;
        public long Amount;
        public bool IsAwarded;
        public bool IsLocked;
        public CollectionItem Item;

        public bool HasItem => Item != null;
    }
}
