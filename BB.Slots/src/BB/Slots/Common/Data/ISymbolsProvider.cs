/*
 * Holds a settable symbol wrapper and a jagged array of symbol bundle groups.
 */
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Data
{
	public interface ISymbolsProvider
	{
		ISymbolWrapper Wrapper { get; set; }
		SymbolBundle[][] BatchGroups { get; set; }
	}
}
