using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel
{
	[SuppressMessage("Style", "IDE1006")]
	public enum CollectionPuzzleSliderType
	{
		/// <summary>
		/// Small is zero, so it is the default.
		/// </summary>
		Small = 0,
		Big,
		// The name BB.Bingo's puzzle rack gives the big (full-width) slider.
		Full = Big
	}
}
