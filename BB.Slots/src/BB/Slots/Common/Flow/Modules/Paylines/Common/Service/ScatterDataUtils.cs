/*
 * Turns the scattered-symbol part of a spin's payline info into ScatterPaylineData, which holds
 * the coins won, the scatter cells as points, and a flag saying whether the win animates.
 */
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.Paylines.Common.Service
{
    internal static class ScatterDataUtils
    {
        private static readonly RewardEvent[] AnimatedEvents = { RewardEvent.ScatteredSymbolsWinSingleEvent };
        public static readonly int[] PayingScatterSlots = { 952 };

        /// <summary>
        /// Returns ScatterPaylineData.Empty when there are no scattered symbols. Otherwise the
        /// animation flag is true only when the scatter won coins and a CoinsWin reward with an
        /// event from AnimatedEvents has exactly that amount; e.g. 200 scatter coins with a 200
        /// reward gives true, with a 150 reward gives false.
        /// </summary>
        public static ScatterPaylineData CollectScatterData(this ISpinPaylinesInfo paylineInfo)
        {
            var scatterData = ScatterPaylineData.Empty;
            if (paylineInfo.HasScatteredSymbols)
            {
                var hasAnimation = paylineInfo.ScatteredSymbols.CoinsWon > 0 && paylineInfo.Rewards.Any(
                    r => r.Amount == paylineInfo.ScatteredSymbols.CoinsWon && r.Event.In(AnimatedEvents) && r.Type == RewardType.CoinsWin);
                scatterData = new ScatterPaylineData(paylineInfo.ScatteredSymbols.CoinsWon,
                    paylineInfo.ScatteredSymbols.Cells.Select(c => new Point(c.CellGroupId, c.CellOrderId)).ToArray(), hasAnimation);
            }

            return scatterData;
        }
    }
}
