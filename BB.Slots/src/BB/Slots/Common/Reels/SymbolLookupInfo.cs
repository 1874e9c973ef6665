/*
 * Identifies a symbol by reel index. The default of -1 for the symbol and complex ids means they
 * were not given.
 */
namespace BB.Slots.Common.Reels
{
	public struct SymbolLookupInfo
	{
		public readonly int ReelIndex;
		public readonly int SymbolId;
		public readonly int ComplexId;
		public readonly bool IsAnimated;
		public SymbolLookupInfo (int reelIndex, int symbolId = -1, int complexId = -1, bool isAnimated = false)
		{
			ReelIndex = reelIndex;
			SymbolId = symbolId;
			ComplexId = complexId;
			IsAnimated = isAnimated;
		}
	}
}
