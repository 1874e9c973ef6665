/*
 * Holds one card's shifting effect: the card id, its column shifts, the old-to-new square id map
 * and whether the card's bingo was cancelled.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Models
{
    internal class CommunalSymbolCardEffectModel
    {
        public readonly int CardId;
        /// <summary>
        /// The converter supplies these in descending column order, and the animator walks them in
        /// that order.
        /// </summary>
        public readonly IReadOnlyList<CommunalSymbolColumnEffectModel> ColumnShiftModels;
        public readonly IReadOnlyDictionary<int, int> OldNewIndexMap; //key - old id, value - new id
        /// <summary>
        /// Copied from the DTO's bingoCancelled flag.
        /// </summary>
        public readonly bool IsBingoCancelled;
        
        public CommunalSymbolCardEffectModel(int cardId, 
            IReadOnlyList<CommunalSymbolColumnEffectModel> columnShiftModels, 
            IReadOnlyDictionary<int, int> oldNewIndexMap, bool isBingoCancelled)
        {
            CardId = cardId;
            ColumnShiftModels = columnShiftModels;
            OldNewIndexMap = oldNewIndexMap;
            IsBingoCancelled = isBingoCancelled;
        }
    }
}
