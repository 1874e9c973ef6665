namespace BB.Features.Inventory.CollectionItems.Models
{
	public enum CollectionItemsChannelJoined
	{
		/// <summary>
		/// Unknown is zero, so a default value means no channel was recorded.
		/// </summary>
		Unknown = 0,
		Inventory,
		InRoom,
		CollectionItemArrow,
		// The collection pass channel BB.Bingo's collection rack reports.
		CollectionPass
	}
}
