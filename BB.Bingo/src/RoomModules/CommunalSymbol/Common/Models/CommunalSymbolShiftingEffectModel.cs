/*
 * Groups every card effect of one shifting under its id. The card list is empty, not null, when
 * the DTO had no card effects.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Models
{
    internal class CommunalSymbolShiftingEffectModel
    {
        public readonly int ShiftingId;
        public readonly IReadOnlyList<CommunalSymbolCardEffectModel> CardEffectModels;
        
        public CommunalSymbolShiftingEffectModel(int shiftingId, IReadOnlyList<CommunalSymbolCardEffectModel> cardEffectModels)
        {
            ShiftingId = shiftingId;
            CardEffectModels = cardEffectModels;
        }
    }
}
