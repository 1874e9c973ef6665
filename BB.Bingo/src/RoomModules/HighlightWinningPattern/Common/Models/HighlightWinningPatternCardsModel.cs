/*
 * Read-only models for pattern messages: a message holds many cards, each card holds many
 * patterns, and each pattern holds cell indexes and a name. The constructors store the given lists
 * by reference, and the readonly fields cannot be reassigned afterward.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models
{
    internal class HighlightWinningPatternCardsModel
    {
        public readonly IReadOnlyList<HighlightWinningPatternCardModel> CardsPatterns;

        public HighlightWinningPatternCardsModel(IReadOnlyList<HighlightWinningPatternCardModel> cardsPatterns)
        {
            CardsPatterns = cardsPatterns;
        }
    }

    internal class HighlightWinningPatternCardModel
    {
        public readonly int CardId;
        /// <summary>
        /// The card controller plays these patterns in this order on every cycle.
        /// </summary>
        public readonly IReadOnlyList<HighlightWinningPatternCombinationModel> Patterns;

        public HighlightWinningPatternCardModel(int cardId, IReadOnlyList<HighlightWinningPatternCombinationModel> patterns)
        {
            CardId = cardId;
            Patterns = patterns;
        }
    }
    
    internal class HighlightWinningPatternCombinationModel
    {
        /// <summary>
        /// These are matched to the Index of card cells, not to positions in the cell list.
        /// </summary>
        public readonly IReadOnlyList<int> CellIndexes;
        public readonly string PatternName;

        public HighlightWinningPatternCombinationModel(IReadOnlyList<int> cellIndexes, string patternName)
        {
            CellIndexes = cellIndexes;
            PatternName = patternName;
        }
    }
}
