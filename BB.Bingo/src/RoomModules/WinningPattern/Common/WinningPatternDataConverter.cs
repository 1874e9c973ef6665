/*
 * Maps the winning pattern transport objects to read-only models. The cards DTO is converted by
 * mapping each card entry through the overload below. Each card entry keeps its id and turns each
 * pattern's int array into a combination model. The info conversion ignores its input and returns
 * an empty model.
 */
using BB.Bingo.RoomModules.WinningPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.WinningPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.WinningPattern.Common
{
	internal class WinningPatternDataConverter : IWinningPatternDataConverter
	{
		public WinningPatternInfoModel ToInfoModel(WinningPatternDto winningPatternDto)
		{
			return new WinningPatternInfoModel();
		}

		public WinningPatternsCardsModel ToCardsPatternsModel(WinningPatternsCardsDto cardsDto)
		{
			return new WinningPatternsCardsModel(cardsDto.cardPatterns.SelectArray(ToCardsPatternsModel));
		}

		public WinningPatternsModel ToCardsPatternsModel(WinningPatternsDto patternsDto)
		{
			// The int[] from the DTO becomes PatternCellIndexes directly, as an IReadOnlyList of
			// the same elements.
			return new WinningPatternsModel(patternsDto.cardId, patternsDto.patterns.SelectArray(x => new WinningPatternCombinationModel(x.pattern)));
		}
	}
}
