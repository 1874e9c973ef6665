/*
 * Wraps a map from item type to count. Items is a public, writable field that holds the dictionary
 * passed in, not a copy.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.DiceMeta.RoundSummary;

namespace BB.Bingo.RoomModules.DiceMeta.Common.Models
{
    public class DiceMetaItemsCountModel
    {
        public IDictionary<DiceMetaItemType, int> Items;

        public DiceMetaItemsCountModel(IDictionary<DiceMetaItemType, int> items)
        {
            Items = items;
        }
    }
}
