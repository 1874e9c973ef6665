/*
 * Immutable pair holding a count of collected pyramid items and the value stored with it.
 */
using System;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidCollectedItemsModel
    {
        public readonly Int32 Items;
        public readonly Int32 Value;

        public PyramidCollectedItemsModel(Int32 items, Int32 value)
        {
            Items = items;
            Value = value;
        }
    }
}
