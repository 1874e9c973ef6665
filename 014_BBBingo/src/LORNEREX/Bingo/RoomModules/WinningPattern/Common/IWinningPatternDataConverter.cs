using LORNEREX.Bingo.RoomModules.WinningPattern.Common.Communication.Dtos;
using LORNEREX.Bingo.RoomModules.WinningPattern.Common.Models;
using LORNEREX.Features.Communication.Authentication.Dto;

namespace LORNEREX.Bingo.RoomModules.WinningPattern.Common
{
    /// <summary>
    /// Maps winning-pattern transfer objects into the room's own models, so views never depend on
    /// wire formats.
    /// </summary>
    internal interface IWinningPatternDataConverter
    {
        WinningPatternInfoModel ToInfoModel(WinningPatternDto dto);
        WinningPatternsCardsModel ToCardsPatternsModel(WinningPatternsCardsDto cardsDto);
    }
}
