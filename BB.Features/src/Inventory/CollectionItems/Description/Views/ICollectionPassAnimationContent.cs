/*
 * Declares what collection pass animations need from their host: the item size if one is
 * available, the pass button position, and adding or removing views on its animation node.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Description.Views.Buttons;
using Monosyne;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
	public interface ICollectionPassAnimationContent
	{
		public bool TryGetCollectionItemSize(out Size size);
		public CollectionButtonPosition GetCollectionPassButtonPosition();
		public void AddViewToAnimationNode(IContentView view);
		public void RemoveViewFromAnimationNode(IContentView view);
	}
}
