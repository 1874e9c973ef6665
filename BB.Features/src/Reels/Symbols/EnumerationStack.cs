/*
 * Defines a stacked symbol whose complex index and substitute id both equal its plain index, so
 * every cell of the stack draws the same id and TryGetSize ignores it.
 */
namespace BB.Features.Reels.Symbols
{
	public class EnumerationStack : EnumerationSymbol
	{
		public EnumerationStack(int index, int height, int width) : base(index, height, width, index)
		{
		}

		protected override int GetComplexIndex(int index, int height, int width)
		{
			return index;
		}
	}
}
