using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel
{
	[SuppressMessage("Style", "IDE1006")]
	public enum PuzzleScaleType
	{
		/// <summary>
		/// Zero means no scaling along either axis.
		/// </summary>
		Default = 0,
		VerticalScaling = 1,
		HorizontalScaling = 2,
		// The small puzzle BB.Bingo's puzzle rack shows.
		Small = 3
	}
}
