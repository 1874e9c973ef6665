/*
 * Exposes the symbol naming convention object.
 */
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Data
{
	public interface ISymbolNameConventionProvider
	{
		ISymbolNameConvention Convention { get; }
	}
}
