/*
 * Declares two conversions from winning-pattern transport DTOs into models: one for a single
 * pattern's info model, and one for a combined cards-and-patterns payload.
 */
using BB.Bingo.RoomModules.WinningPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.WinningPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WinningPattern.Common
{
    internal interface IWinningPatternDataConverter
    {
        WinningPatternInfoModel ToInfoModel(WinningPatternDto dto);
        WinningPatternsCardsModel ToCardsPatternsModel(WinningPatternsCardsDto cardsDto);
    }
}
