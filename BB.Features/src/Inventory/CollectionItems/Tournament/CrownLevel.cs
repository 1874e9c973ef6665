/*
 * Ranks crowns from Default 0 through Bronze 1 up to Elite 5.
 */
using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory.CollectionItems.Tournament
{
	[SuppressMessage("Style", "IDE1006")]
	public enum CrownLevel
	{
		Default = 0,
		Bronze = 1,
		Silver = 2,
		Gold = 3,
		Platinum = 4,
		Elite = 5
	}
}
