/*
 * Declares asset paths: one per collection item id, plus the card, puzzle and amount templates.
 */
namespace BB.Features.Inventory.CollectionItems
{
	public interface ICollectionItemsPathResolver
	{
		public string ResolveCollectionItemPath(int itemId);
		public string ResolveCollectionCardTemplatePath();
		public string ResolveCollectionPuzzleTemplatePath();
		public string ResolveCollectionItemAmountPath();
	}
}
