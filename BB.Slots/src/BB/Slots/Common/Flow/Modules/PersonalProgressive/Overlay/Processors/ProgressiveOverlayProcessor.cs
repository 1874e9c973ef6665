/*
 * Turns a spin result into ProgressiveOverlayData, or into EmptyFlowProcessorData.Instance when
 * the result lacks either a personal progressive V2 frame or a spin frame. Each overlay reel
 * becomes an OverlayInfo of reel id, cell group id, stop index and cell group shift, and the reel
 * stops are taken from the spin frame's cell group stops.
 */
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Processors
{
    internal class ProgressiveOverlayProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var progressiveOverlayFrame = data.Frames.GetFirstOfTypeOrDefault<PersonalProgressiveV2FrameModel>();
            var spinFrame = data.Frames.GetFirstOfTypeOrDefault<SpinFrameModel>();
            if (progressiveOverlayFrame != null && spinFrame != null)
            {
                // Null or empty arrays from the frames are replaced with shared empty arrays,
                // keeping the data's no-null default; the overlay frame supplies symbol and reel
                // data, the spin frame the stop indexes used when placing the overlay.
                return new ProgressiveOverlayData
                {
                    OverlayInfo = progressiveOverlayFrame.HasOverlayReels
                        ? progressiveOverlayFrame.OverlayReels
                            .Select(reel => new OverlayInfo(reel.ReelId, reel.CellGroupId, reel.StopIndex, reel.CellGroupShift))
                            .ToArray(progressiveOverlayFrame.OverlayReels.Length)
                        : Core.Utils.Array<OverlayInfo>.Empty,
                    SymbolId = progressiveOverlayFrame.SymbolId,
                    CoinValue = progressiveOverlayFrame.CoinValue,
                    OverlaySymbolsCount = progressiveOverlayFrame.OverlayBonusSymbolsCount,
                    CoveredSymbols = !progressiveOverlayFrame.CoveredSymbols.IsNullOrEmpty() ? progressiveOverlayFrame.CoveredSymbols : Core.Utils.Array<Networking.Models.Machine.CoveredSymbolModel>.Empty,
                    ReelStopIndexes = !spinFrame.CellGroupStops.IsNullOrEmpty() ? spinFrame.CellGroupStops : Core.Utils.Array<int>.Empty
                };
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
