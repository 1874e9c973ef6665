/*
 * Turns a spin result into bonus payline data for the payline nodes. A bonus frame with cell group
 * stops is required. The first frame that reports paylines or scattered symbols supplies the
 * lines. The total win is the sum of the line wins plus the scatter win, and anything without a
 * usable frame yields the empty processor result.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Service;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.Paylines.Bonus.Processors
{
    public class BonusPaylineProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            BonusSpinFrameModel bonusFrame = data.Frames.GetFirstOfTypeOrDefault<BonusSpinFrameModel>();
            // Without a bonus frame that has cell group stops, this is not a bonus spin to
            // present, so no payline data is produced.
            if (bonusFrame == null || !bonusFrame.HasCellGroupStops)
            {
                return EmptyFlowProcessorData.Instance;
            }

            // Only the first frame with either paylines or scatters is used, and later frames are
            // ignored.
            var paylines = data.Frames.OfType<ISpinPaylinesInfo>().FirstOrDefault(i => i.HasPaylines || i.HasScatteredSymbols);
            long coins = 0;

            var list = new List<PaylineInfo>();
            if (paylines != null)
            {
                if (paylines.HasPaylines)
                {
                    Log.Info("Processing paylines info...");
                    foreach (SpinPaylineModel payline in paylines.Paylines)
                    {
                        // The server's Steps value becomes IconsCount, the number of winning cells
                        // the nodes animate for this line.
                        list.Add(new PaylineInfo(payline.PaylineId, payline.Steps, payline.CoinsWon,
                            payline.ShowPaylineCellIds));
                        Log.Info($"Payline {payline.PaylineId}: {payline.CoinsWon} coins");
                        coins += payline.CoinsWon;
                    }

                    Log.Info($"Total coins from paylines: {coins}");
                }

                // Scatter positions come from the bonus frame when it has its own scattered
                // symbols, otherwise from the paylines frame.
                var scatterData = bonusFrame.HasScatteredSymbols
                    ? ScatterDataUtils.CollectScatterData(bonusFrame)
                    : ScatterDataUtils.CollectScatterData(paylines);
                // Example: line wins of 50 and 30 plus a scatter win of 20 give 100 coins.
                coins += scatterData.CoinsWon;
                if (scatterData.CoinsWon > 0)
                {
                    Log.Info($"Scatter line: {scatterData.CoinsWon} coins");
                }

                return new BonusPaylineData(coins, list, scatterData);
            }

            // A bonus frame with no frame reporting paylines or scatters produces nothing to show.
            return EmptyFlowProcessorData.Instance;
        }

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(BonusPaylineProcessor));
    }
}
