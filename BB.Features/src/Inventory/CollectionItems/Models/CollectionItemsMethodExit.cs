/*
 * Lists the ways of leaving a collection item; Unknown is zero.
 */
namespace BB.Features.Inventory.CollectionItems.Models
{
	public enum CollectionItemsMethodExit
	{
		Unknown = 0,
		ExitClick,
		LeftArrow,
		RightArrow,
		Gift
	}
}
