/*
 * Builds asset paths: each collection item's object sits under a dynamic folder keyed by its id,
 * while the card, puzzle and amount-counter templates use fixed builtin inventory paths.
 */
namespace BB.Features.Inventory.CollectionItems
{
    internal class CollectionItemsPathResolver : ICollectionItemsPathResolver
    {
        public string ResolveCollectionItemPath(int itemId)
        {
            // Example: item 42 resolves to dynamic/features/collections/42/collection.object.
            return $"dynamic/features/collections/{itemId}/collection.object";
        }

        public string ResolveCollectionCardTemplatePath()
        {
            return $"builtin/features/inventory/inventory/{"collections_template.object"}";
        }

        public string ResolveCollectionPuzzleTemplatePath()
        {
            return $"builtin/features/inventory/inventory/{"collection_puzzle_template.object"}";
        }

        public string ResolveCollectionItemAmountPath()
        {
            return $"builtin/features/inventory/inventory/{"amount_counter.object"}";
        }
    }
}
