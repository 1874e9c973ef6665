using System;

namespace BB.Features.Inventory.CollectionItems.Views
{
	/// <summary>
	/// Bit flags, so options can be combined, for example Gift | Amount.
	/// </summary>
	[Flags]
	public enum CollectionItemViewOptions
	{
		None = 0,
		CollectionItem = 1 << 0,
		Gift = 1 << 1,
		Amount = 1 << 2,
		OverviewActive = 1 << 3,
		AccentBadge = 1 << 4,
		Royalty = 1 << 5,
		Count = 1 << 6,
		// The looks BB.Bingo's room collection tables ask for: Collectibles (FrontSide, HighLight) and the
		// collection rack (HighlightCitySynchronization, SwitchOff).
		FrontSide = 1 << 7,
		HighLight = 1 << 8,
		HighlightCitySynchronization = 1 << 9,
		SwitchOff = 1 << 10,
	}
}
