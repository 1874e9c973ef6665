/*
 * Plain data shapes for the pattern payload. It holds a list of cards, each with a card id and
 * patterns made of square indexes and a name. Any array or the name may be null.
 */
using BB.Features.Communication.Authentication.Dto;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Dtos
{
    internal class HighlightWinningPatternCardsDto
    {
        [CanBeNull]
        public HighlightWinningPatternCardDto[] cards;
    }

    internal class HighlightWinningPatternCardDto
    {
        public int cardId;

        [CanBeNull]
        public HighlightWinningPatternCombinationDto[] patterns;
    }

    internal class HighlightWinningPatternCombinationDto
    {
        /// <summary>
        /// These values become CellIndexes in the model and are matched against card cell Index
        /// values.
        /// </summary>
        [CanBeNull]
        public int[] squareIndexes;

        [CanBeNull]
        public string patternName;
    }
}
