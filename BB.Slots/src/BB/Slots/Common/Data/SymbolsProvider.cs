/*
 * Holds the symbol wrapper and the grouped symbol bundles as settable properties with no logic.
 */
using BB.Slots.Common.Reels;
using Telrania.BB.Ioc.Attributes;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	internal class SymbolsProvider : ISymbolsProvider
	{
		public ISymbolWrapper Wrapper { get; set; }

		public SymbolBundle[][] BatchGroups { get; set; }
	}
}
