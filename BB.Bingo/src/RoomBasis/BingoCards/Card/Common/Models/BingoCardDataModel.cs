/*
 * Card description as received: id, modifier names, squares, per-cell number and hidden flag, and
 * grid size. ToString builds a log line from a subset of these fields, leaving out mods and
 * squares.
 */
using System.Linq;
using BB.Utils;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class BingoCardDataModel
	{
		public int cardId;
		public string[] mods;
		public BingoSquareDataModel[] squares;
		public BingoCellDataModel[] squareData;
		public int collectionId;
		public int columnCount;
		public int rowCount;
		public int[] hiddenSquaresPerRowCount;

		/// <summary>
		/// squareData is enumerated directly, so it must be non-null here. Each cell renders as
		/// "number : 7, hidden : False", and cells are joined with "; ".
		/// </summary>
		public override string ToString()
		{
			return new ClassDescriptionBuilder()
				.WithKeyValue(nameof(cardId), cardId)
				.WithKeyValue(nameof(squareData), string.Join("; ", squareData.Select(x => $"number : {x.number}, hidden : {x.hidden}")))
				.WithKeyValue(nameof(collectionId), collectionId)
				.WithKeyValue(nameof(columnCount), columnCount)
				.WithKeyValue(nameof(rowCount), rowCount)
				.WithKeyValue(nameof(hiddenSquaresPerRowCount), hiddenSquaresPerRowCount)
				.Build();
		}
	}
}
