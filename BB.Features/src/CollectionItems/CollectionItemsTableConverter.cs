/*
 * Maps a table owner and a collection size to a grid shape of rows and columns. Each owner points
 * at one of two shared size tables: a wide horizontal layout or a tall two-column vertical one.
 * ToTable looks the owner up first and then looks the size up in that owner's table.
 */
using System.Collections.Generic;
using BB.Features.Models.Collections;

namespace BB.Features.CollectionItems
{
    public class CollectionItemsTableConverter
    {
        static readonly Dictionary<CollectionSize, (int rows, int columns)> HorizontalTables = new Dictionary<CollectionSize, (int, int)>
        {
            { CollectionSize.Small, (2, 3) },
            { CollectionSize.SmallByTier, (2, 3) },
            { CollectionSize.Big, (3, 4) },
            { CollectionSize.FasterProgression, (3, 3) }
        };

        static readonly Dictionary<CollectionSize, (int rows, int columns)> VerticalTables = new Dictionary<CollectionSize, (int, int)>
        {
            { CollectionSize.Small, (3, 2) },
            { CollectionSize.SmallByTier, (3, 2) },
            { CollectionSize.Big, (6, 2) },
            { CollectionSize.FasterProgression, (5, 2) }
        };

        /// <summary>
        /// ToTable reads this map with the indexer and no check, so an owner missing here makes
        /// ToTable throw KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<CollectionItemsTableOwner, Dictionary<CollectionSize, (int, int)>> TablesByOwner = new Dictionary<CollectionItemsTableOwner, Dictionary<CollectionSize, (int, int)>>
        {
            {CollectionItemsTableOwner.RoundResults, HorizontalTables},
            {CollectionItemsTableOwner.Inventory, HorizontalTables},
            {CollectionItemsTableOwner.CityTierPopup, HorizontalTables},
            {CollectionItemsTableOwner.HistoryRack, VerticalTables},
            {CollectionItemsTableOwner.Collectibles, VerticalTables}
        };

        public static (int, int) ToTable(CollectionItemsTableOwner owner, CollectionSize size)
        {
            // A size missing from the owner's table falls back to that table's Small entry. For
            // example, a vertical owner with an unlisted size gets (3, 2).
            return TablesByOwner[owner].TryGetValue(size, out var sizeTable) ? sizeTable : TablesByOwner[owner][CollectionSize.Small];
        }
    }
}
