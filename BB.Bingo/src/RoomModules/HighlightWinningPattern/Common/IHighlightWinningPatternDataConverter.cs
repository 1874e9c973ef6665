using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common
{
    /// <summary>
    /// Converts the module config and the per-card pattern payload into models. Both methods are
    /// declared never to return null.
    /// </summary>
    internal interface IHighlightWinningPatternDataConverter
    {
        [NotNull]
        HighlightWinningPatternInfoModel ToInfoModel(HighlightWinningPatternDto dto);

        [NotNull]
        HighlightWinningPatternCardsModel ToPatternCardsModel(HighlightWinningPatternCardDto[] dto);
    }
}
