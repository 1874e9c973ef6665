/*
 * Immutable jackpot increment entry holding a mode, an item count and a value; PyramidJackpotModel
 * adds up the Value of each entry.
 */
using System;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidJackpotIncrementItemModel
    {
        public readonly Int32 Mode;
        public readonly Int32 Items;
        public readonly Int32 Value;

        public PyramidJackpotIncrementItemModel(Int32 mode, Int32 items, Int32 value)
        {
            Mode = mode;
            Items = items;
            Value = value;
        }
    }
}
