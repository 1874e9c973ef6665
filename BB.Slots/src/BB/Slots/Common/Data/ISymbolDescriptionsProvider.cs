/*
 * Exposes a read-only list of symbol descriptions.
 */
using BB.Slots.Common.Reels;
using System.Collections.Generic;

namespace BB.Slots.Common.Data
{
	public interface ISymbolDescriptionsProvider
	{
		IReadOnlyList<SymbolDescription> Descriptions { get; }
	}
}
