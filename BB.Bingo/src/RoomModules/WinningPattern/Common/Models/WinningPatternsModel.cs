/*
 * Holds one card's winning patterns; CardId decides which card controller acts on them.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WinningPattern.Common.Models
{
	internal class WinningPatternsModel
	{
		public readonly int CardId;
		public readonly IReadOnlyList<WinningPatternCombinationModel> Patterns;

		public WinningPatternsModel(int cardId, IReadOnlyList<WinningPatternCombinationModel> patterns)
		{
			CardId = cardId;
			Patterns = patterns;
		}
	}
}
