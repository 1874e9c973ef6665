/*
 * Holds one reel's ordered symbols, plus a parallel list of each symbol's active id that the
 * constructor builds once from the given list.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Slots.Common.Reels
{
	public class ReelStrip : IReelSymbolsSource
	{
		public int Id { get; }
		public IReadOnlyList<int> SymbolIndexes { get; }
		public IReadOnlyList<ReelSymbol> ReelSymbols { get; }

		public ReelStrip (int id, IReadOnlyList<ReelSymbol> symbols)
		{
			Id = id;
			ReelSymbols = symbols;
			SymbolIndexes = symbols.Select(s => s.ActiveId).ToArray(symbols.Count);
		}
	}
}
