/*
 * Turns a spin result into RegularPaylineData for the regular payline nodes. It takes the first
 * non-bonus frame that reports scattered symbols or paylines. Each payline is copied into a
 * PaylineInfo, and scatter and payline coins are summed into one total, with each part logged.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Service;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using XLog;

namespace BB.Slots.Common.Flow.Modules.Paylines.Regular.Processors
{
    public class RegularPaylineProcessor: IFlowProcessor
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("RegularPaylineProcessor");

        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            // FirstOrDefault picks the earliest matching frame in Frames order. Bonus spin frames
            // are excluded, so a spin with only bonus frames yields empty data.
            var lastPaylineInfo = data.Frames.Where(f => f is ISpinPaylinesInfo && !(f is BonusSpinFrameModel)).OfType<ISpinPaylinesInfo>().FirstOrDefault(f => f.HasScatteredSymbols || f.HasPaylines);

            if (lastPaylineInfo is null)
                return EmptyFlowProcessorData.Instance;

            if (!lastPaylineInfo.HasScatteredSymbols && !lastPaylineInfo.HasPaylines)
                return EmptyFlowProcessorData.Instance;

            long coinsWon = 0;
            var paylineWin = new List<PaylineInfo>();
            var scatterData = lastPaylineInfo.CollectScatterData();

            // The total starts with the scatter coins and then adds each payline; e.g. 50 scatter
            // coins plus lines of 20 and 30 give 100.
            coinsWon += scatterData.CoinsWon;

            if (scatterData.CoinsWon > 0)
            {
                Log.Info($"Scatter line: {scatterData.CoinsWon} coins");
            }

            if(lastPaylineInfo.HasPaylines)
            {
                Log.Info("Processing paylines info...");
                foreach (var paylineInfo in lastPaylineInfo.Paylines)
                {
                    paylineWin.Add(new PaylineInfo(paylineInfo.PaylineId, paylineInfo.Steps, paylineInfo.CoinsWon, paylineInfo.ShowPaylineCellIds));
                    Log.Info($"Payline {paylineInfo.PaylineId}: {paylineInfo.CoinsWon} coins");
                    coinsWon += paylineInfo.CoinsWon;
                }
                Log.Info($"Total coins from paylines: {coinsWon}");
            }

            // With scattered symbols but no paylines, the result carries an empty payline array.
            return new RegularPaylineData(coinsWon, paylineWin.ToArray(), scatterData);
        }

    }
}
