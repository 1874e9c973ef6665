/*
 * Declares two factories. The first builds the collection cards tab or the puzzle tab for an
 * inventory mode and a city. The second builds collection items views from sizes, an amount and
 * view options, optionally with a foreground type.
 */
using BB.Features.City;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using Core;
using Monosyne;

namespace BB.Features.Inventory.CollectionItems
{
	public interface ICollectionItemsTabViewFactory
	{
		public ICollectionCardsTabView CreateCollectionCardsTabView(InventoryMode inventoryMode, ICityFacade cityFacade);
		public CollectionPuzzles.Panel.Views.ICollectionPuzzleTabView CreateCollectionPuzzleTabView(InventoryMode inventoryMode, ICityFacade cityFacade);
	}

	public interface ICollectionItemsViewFactory
	{
		/// <summary>
		/// The options value is a Flags set, so looks combine with bitwise OR: for example,
		/// CollectionItem | Amount is 1 | 4 = 5.
		/// </summary>
		public ICollectionItemsView Create(int width, int height, int itemWidth, int itemHeight, int amount, CollectionItemViewOptions options);

		/// <summary>
		/// The form the slots' collection table asks for, with the items' foreground style.
		/// </summary>
		public ICollectionItemsView Create(int width, int height, int itemWidth, int itemHeight, int amount, CollectionItemViewOptions options, CollectionItemForegroundType foregroundType);
	}
}
