/*
 * Maps the pattern DTOs to model objects. ToInfoModel keeps only the config timeout, wrapped in an
 * info model. ToPatternCardsModel maps each card DTO to a card model whose patterns keep the
 * square indexes and the pattern name. No field is checked or changed along the way, so null
 * arrays and names pass into SelectArray and the models as they come.
 */
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common
{
    internal class HighlightWinningPatternDataConverter : IHighlightWinningPatternDataConverter
    {
        public HighlightWinningPatternInfoModel ToInfoModel(HighlightWinningPatternDto dto)
        {
            return new HighlightWinningPatternInfoModel(
                ToConfigModel(dto.config));
        }

        public HighlightWinningPatternCardsModel ToPatternCardsModel(HighlightWinningPatternCardDto[] dtos)
        {
            return new HighlightWinningPatternCardsModel(
                dtos.SelectArray(ToCardPatternsModel));
        }

        private static HighlightWinningPatternsConfigModel ToConfigModel(HighlightWinningPatternConfigDto dto)
        {
            // The timeout is copied through unchanged, so no range or default is applied here.
            return new HighlightWinningPatternsConfigModel(
                dto.winningPatternTimeoutMs);
        }

        private static HighlightWinningPatternCardModel ToCardPatternsModel(HighlightWinningPatternCardDto dto)
        {
            return new HighlightWinningPatternCardModel(
                dto.cardId,
                dto.patterns.SelectArray(x => new HighlightWinningPatternCombinationModel(x.squareIndexes, x.patternName)));
        }
    }
}
