/*
 * Wraps the winning pattern entries for cards, one WinningPatternsModel per card entry received.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WinningPattern.Common.Models
{
	internal class WinningPatternsCardsModel
	{
		public readonly IReadOnlyList<WinningPatternsModel> CardsPatterns;

		public WinningPatternsCardsModel(IReadOnlyList<WinningPatternsModel> cardsPatterns)
		{
			CardsPatterns = cardsPatterns;
		}
	}
}
