/*
 * Holds a spin's payline win data for the payline nodes: the total coins won, the winning lines in
 * display order, and the scatter win. The loop node compares the total with the active total bet.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.Paylines.Common.Data
{
    public class PaylineData : IFlowProcessorData
    {
        public readonly long CoinsWon;
        public readonly ScatterPaylineData ScatterData;
        public readonly IReadOnlyList<PaylineInfo> Paylines;

        /// <summary>
        /// The paylines list and scatter data are stored as given, and the nodes read the scatter's
        /// ScatteredSymbols without a null check.
        /// </summary>
        public PaylineData(long coinsWon, IReadOnlyList<PaylineInfo> paylines, ScatterPaylineData scatterData)
        {
            CoinsWon = coinsWon;
            Paylines = paylines;
            ScatterData = scatterData;
        }
    }
}
