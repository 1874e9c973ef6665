/*
 * Lists twelve jewels, numbered consecutively from 121 to 132 rather than from zero.
 */
using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory.CollectionItems.Tournament
{
	[SuppressMessage("Style", "IDE1006")]
	public enum Jewel
	{
		Victory = 121,
		Power = 122,
		Honor = 123,
		Glory = 124,
		Luck = 125,
		Immortality = 126,
		Hope = 127,
		Persistence = 128,
		Success = 129,
		Influence = 130,
		Compassion = 131,
		Generosilty = 132
	}
}
