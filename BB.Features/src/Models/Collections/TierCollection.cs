/*
 * Groups a tier's collection items and links each item back to this instance on construction; the
 * counters are recomputed from Items on every read.
 */
using BB.Features.City.Models;
using System.Linq;

namespace BB.Features.Models.Collections
{
    public class TierCollection
    {
        public readonly CityTier CityTier;
        public readonly Collection Collection;
        public readonly CollectionItem[] Items;

        public TierCollection(
            CityTier cityTier,
            Collection collection,
            CollectionItem[] items)
        {
            this.CityTier = cityTier;
            this.Collection = collection;
            this.Items = items;

            foreach (var item in this.Items)
            {
                item.TierCollection = this;
            }
        }

        public int ItemsCount => this.Items.Length;
        public int CollectedItemsCount => this.Items.Count(x => x.IsCollected);
        /// <summary>
        /// IsCollected checks the collected flag while HasAllItems checks for Amount above zero, so
        /// the two can differ; an empty Items array makes both true.
        /// </summary>
        public bool IsCollected => this.Items.All(x => x.IsCollected);
        public bool HasAllItems => this.Items.All(x => x.Amount > 0);
    }
}
