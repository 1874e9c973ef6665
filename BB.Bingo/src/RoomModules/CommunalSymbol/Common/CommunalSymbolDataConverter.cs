/*
 * Maps server DTOs into the communal-symbol models. It fills the skin name and shifting ids, and
 * builds per-card effects that hold ordered column shifts and an old-to-new square id map.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Dtos;
using System.Collections.Generic;
using System.Linq;
using System;
using BB.Utils;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
    internal class CommunalSymbolDataConverter : ICommunalSymbolDataConverter
    {
        public CommunalSymbolInfoModel ToInfoModel(CommunalSymbolDto dto) => new(dto.skinName);
        public CommunalSymbolRoundSymbolModel ToRoundSymbolModel(CommunalSymbolRoundSymbolDto dto) => new(dto.shiftingId);
        
        /// <summary>
        /// A null cardEffects array yields an empty model array instead of throwing.
        /// </summary>
        public CommunalSymbolShiftingEffectModel ToShiftingEffectModel(CommunalSymbolShiftingEffectDto dto) =>
            new(dto.effectId, dto.cardEffects?.Select(ToCardEffectModel).ToArray(size: dto.cardEffects.Length)
                                ?? Array.Empty<CommunalSymbolCardEffectModel>());
        
        private static CommunalSymbolCardEffectModel ToCardEffectModel(CommunalSymbolCardEffectDto dto)
        {
            // This merges the shifted squares of every column into one map. For example, {5→10}
            // and {7→12} become {5:10, 7:12}. A repeated oldId makes ToDictionary throw.
            var dictionary = dto.columnEffects
                .SelectMany(x => x.shiftedSquares)
                .ToDictionary(x => x.oldId, x => x.newId);
            
            return new CommunalSymbolCardEffectModel(dto.cardId, ToColumnEffectModels(dto.columnEffects), dictionary, dto.bingoCancelled);
        }
        
        private static IReadOnlyList<CommunalSymbolColumnEffectModel> ToColumnEffectModels(IReadOnlyCollection<CommunalSymbolColumnEffectDto> columnEffectDtos)
        {
            // Columns are sorted by descending columnId, so ids 0, 2, 1 become 2, 1, 0. The
            // animator therefore starts with the highest column and hides the target before the
            // lowest one. effectValue becomes the shift count.
            return columnEffectDtos
                .OrderByDescending(x => x.columnId)
                .SelectArray(x => new CommunalSymbolColumnEffectModel(columnIndex: x.columnId, shiftsNumber: x.effectValue));
        }
    }
}
