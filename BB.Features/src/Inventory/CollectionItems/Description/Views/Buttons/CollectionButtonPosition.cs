/*
 * Lists popup button positions: None is 0, Left 1, Center 2 and Right 3.
 */
using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory.CollectionItems.Description.Views.Buttons
{
	[SuppressMessage("Style", "IDE1006")]
	public enum CollectionButtonPosition
	{
		None = 0,
		Left = 1,
		Center,
		Right
	}
}
