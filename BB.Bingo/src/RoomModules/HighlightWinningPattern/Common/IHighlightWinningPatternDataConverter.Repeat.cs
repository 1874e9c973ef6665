/*
 * Converter contract for highlight-winning-pattern data. One authentication DTO becomes the info
 * model, and a whole array of card DTOs becomes a single cards model.
 */
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common
{
    interface IHighlightWinningPatternDataConverter
    {
        HighlightWinningPatternInfoModel ToInfoModel(HighlightWinningPatternDto dto);
        HighlightWinningPatternCardsModel ToPatternCardsModel(Communication.Dtos.HighlightWinningPatternCardDto[] dtos);
    }
}
