/*
 * Converts a spin result into BonusSpinResultData when its frames contain a BonusSpinFrameModel,
 * and otherwise returns the shared empty processor data. Animated symbols come from a personal
 * progressive V2 frame only when it overlays at least one bonus symbol.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using BB.Slots.Common.Networking.Models.Machine;
using XLog;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Processors
{
    public class BonusSpinProcessor : IFlowProcessor
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BonusSpinProcessor));
        
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var model = data.Frames.GetFirstOfTypeOrDefault<BonusSpinFrameModel>();
            if (model != null)
            {
                // The reel stops are logged only for diagnostics; they are passed on below whether
                // or not this flag is set.
                if (model.HasCellGroupStops)
                {
                    Log.Info($"Reels stop indexes: [{string.Join(", ", model.CellGroupStops)}]");
                }

                var animatedSymbolsList = new List<int>();
                var personalProgressiveModel =
                    data.Frames.GetFirstOfTypeOrDefault<PersonalProgressiveV2FrameModel>();
                // The overlay symbol goes first, then each covered symbol's target id. Example:
                // SymbolId 12 with covered symbols mapping to 4 and 7 gives [12, 4, 7]. With no
                // overlay the list stays empty.
                if (personalProgressiveModel != null && personalProgressiveModel.OverlayBonusSymbolsCount > 0)
                {
                    animatedSymbolsList.Add(personalProgressiveModel.SymbolId);
                    if (!personalProgressiveModel.CoveredSymbols.IsNullOrEmpty())
                    {
                        animatedSymbolsList.AddRange(
                            personalProgressiveModel.CoveredSymbols.Select(m => m.ToSymbolId));
                    }
                }

                return new BonusSpinResultData(model.ApparatusId, model.CellGroupStops, model.BonusSpinCount,
                    model.BonusSpinWinnings, model.BonusSpinType, model.BonusSpinMultiplier, animatedSymbolsList);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
