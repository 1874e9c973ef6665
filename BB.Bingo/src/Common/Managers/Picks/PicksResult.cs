/*
 * Plain data holders for pick mini-games: one selectable item, as its index and button, and the
 * outcome of a round, as collections of picked and unpicked items.
 */
using System.Collections.Generic;

namespace BB.Bingo.Common.Managers.Picks
{
	public class ItemSelection
	{
		public readonly int Index;
		public readonly Monosyne.Scene.V3.Widgets.AbstractButtonNode Button;

		public ItemSelection(int index, Monosyne.Scene.V3.Widgets.AbstractButtonNode button)
		{
			Index = index;
			Button = button;
		}
	}
	public class PicksResult
	{
		/// <summary>
		/// Both collections are stored as given, with no null checks.
		/// </summary>
		public readonly IReadOnlyCollection<ItemSelection> UnpickedItems;
		public readonly IReadOnlyCollection<ItemSelection> PickedItems;

		public PicksResult(IReadOnlyCollection<ItemSelection> unpickedItems, IReadOnlyCollection<ItemSelection> pickedItems)
		{
			UnpickedItems = unpickedItems;
			PickedItems = pickedItems;
		}
	}
}
