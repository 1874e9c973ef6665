/*
 * Holds the grid dimensions for collection item pages, chosen from a collection size: Small and
 * SmallByTier map to a shared 2x3 layout, and Big maps to a 3x4 layout.
 */
using System;
using BB.Features.Models.Collections;

namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems
{
    public class LayoutSize
    {
        public readonly int Rows;
        public readonly int Columns;

        public LayoutSize(int rows, int columns)
        {
            Rows = rows;
            Columns = columns;
        }

        /// <summary>
        /// Small gives 6 items per page and Large gives 12; the collection items controller uses
        /// this value as the page offset between tiers.
        /// </summary>
        public int ItemsPerPage => Rows * Columns;

        public static LayoutSize GetLayoutSizeFor(CollectionSize collectionSize)
        {
            switch (collectionSize)
            {
                // Unknown throws InvalidOperationException, and any value not listed throws
                // ArgumentOutOfRangeException.
                case CollectionSize.Unknown:
                    throw new InvalidOperationException();
                case CollectionSize.Small:
                case CollectionSize.SmallByTier:
                    return Small;
                case CollectionSize.Big:
                    return Large;
                default:
                    throw new ArgumentOutOfRangeException(nameof(collectionSize), collectionSize, null);
            }
        }

        public static readonly LayoutSize Large = new LayoutSize(3, 4);
        public static readonly LayoutSize Small = new LayoutSize(2, 3);
    }
}
