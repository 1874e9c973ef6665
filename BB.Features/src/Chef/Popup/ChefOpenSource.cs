namespace BB.Features.Chef.Popup
{
	public enum ChefOpenSource
	{
		/// <summary>
		/// Undefined is zero, so a default source reads as Undefined.
		/// </summary>
		Undefined = 0,
		FeaturedDock = 1,
		Deeplink = 2,
		Inventory = 3,
		RoomTip = 4,
		// BB.App's Facelift chef lobby widget.
		Lobby = 5,
		// The name BB.Bingo's room tip result handler gives the room tip source.
		TipClick = RoomTip
	}
}
