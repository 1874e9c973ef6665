/*
 * Holds the cell indexes of one winning pattern; these are matched against ICardCell.Index when
 * the cells are highlighted.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WinningPattern.Common.Models
{
	internal class WinningPatternCombinationModel
	{
		public readonly IReadOnlyList<int> PatternCellIndexes;

		public WinningPatternCombinationModel(IReadOnlyList<int> patternCellIndexes)
		{
			PatternCellIndexes = patternCellIndexes;
		}
	}
}
