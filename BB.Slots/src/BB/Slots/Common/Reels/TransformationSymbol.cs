/*
 * Records that the symbol at a reel and row changes from one id to another.
 */
namespace BB.Slots.Common.Reels
{
	public class TransformationSymbol
	{
		public readonly int Reel;
		public readonly int Row;
		public readonly int OriginalId;
		public readonly int TransformedId;

		public TransformationSymbol (int reel, int row, int originalId, int transformedId)
		{
			Reel = reel;
			Row = row;
			OriginalId = originalId;
			TransformedId = transformedId;
		}
	}
}
