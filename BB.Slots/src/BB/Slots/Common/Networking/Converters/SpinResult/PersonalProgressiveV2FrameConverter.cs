/*
 * Turns a personal progressive V2 frame DTO into its model. FrameConverterUtils.CreateFrameModel
 * supplies the base model, then the coin value, overlay bonus count and symbol id are copied.
 * Overlay reels become ReelSwapModel entries, and covered symbols go through
 * CoveredSymbolConverter. Missing collections become empty arrays rather than null.
 */
using System.Linq;

// ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class PersonalProgressiveV2FrameConverter
    {
        public static PersonalProgressiveV2FrameModel ToModel(this PersonalProgressiveV2FrameDto dto)
        {
            var model = FrameConverterUtils.CreateFrameModel<PersonalProgressiveV2FrameModel>(dto);
            model.CoinValue = dto.coinValue;
            model.OverlayBonusSymbolsCount = dto.overlayBonusSymbolsCount;
            model.SymbolId = dto.symbolId;
            // Overlay reels and cellGroupShifts are paired by index, and a missing or shorter
            // shift array gives a shift of 0. Example: three overlay reels with shifts [2, 5] get
            // shifts 2, 5 and 0; any extra shifts are ignored.
            model.OverlayReels = dto.overlayReels != null
                ? dto.overlayReels
                    .Select((r, i) => new ReelSwapModel
                    {
                        ReelId = r.reelId,
                        CellGroupId = r.cellGroupId,
                        CellGroupShift = dto.cellGroupShifts != null && i < dto.cellGroupShifts.Length
                            ? dto.cellGroupShifts[i]
                            : 0,
                    })
                    .ToArray()
                : Array<ReelSwapModel>.Empty;
            // An empty coveredSymbols array is treated the same as null.
            model.CoveredSymbols = dto.coveredSymbols.IsNullOrEmpty()
                ? Array<Models.Machine.CoveredSymbolModel>.Empty
                : dto.coveredSymbols
                    .Select(cs => Networking.Converters.Machine.CoveredSymbolConverter.ToModel(cs))
                    .ToArray(dto.coveredSymbols.Length);
            return model;
        }
    }
}
