/*
 * Turns a spin result into SpinResultData for the flow. It picks the first plain spin frame, logs
 * its reel stops, and collects symbol ids to animate from a personal progressive frame that
 * overlays bonus symbols. Without a plain spin frame, it returns the shared empty data.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.Spin.Processors
{
    public class SpinProcessor : IFlowProcessor
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(SpinProcessor));

        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            // BonusSpinFrameModel entries are filtered out, so only regular spin frames feed this
            // data.
            SpinFrameModel frame = data.Frames
                .Where(static f => f is SpinFrameModel and not BonusSpinFrameModel)
                .GetFirstOfTypeOrDefault<SpinFrameModel>();

            if (frame != null)
            {
                if (frame.HasCellGroupStops) 
                {
                    Log.Info($"Reels stop indexes: [{string.Join(", ", frame.CellGroupStops)}]");
                }
                
                List<int> animatedSymbolIds = new List<int>();
                
                var progressiveFrame = data.Frames.GetFirstOfTypeOrDefault<PersonalProgressiveV2FrameModel>();
                // Ids are gathered only when the overlay count is above zero: first the frame's
                // own symbol, then each covered symbol's target id. Otherwise the list stays empty
                // but is still passed on.
                if (progressiveFrame is { OverlayBonusSymbolsCount: > 0 })
                {
                    animatedSymbolIds.Add(progressiveFrame.SymbolId);
                    if (!progressiveFrame.CoveredSymbols.IsNullOrEmpty())
                    {
                        animatedSymbolIds.AddRange(progressiveFrame.CoveredSymbols.Select(static m => m.ToSymbolId));
                    }
                }
                
                return new SpinResultData(frame.ApparatusId, frame.CellGroupStops, animatedSymbolIds);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
