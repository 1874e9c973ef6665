/*
 * Payline result for regular spins, holding the total coins, the paying lines and the scatter
 * data, all handed unchanged to PaylineData.
 */
using BB.Slots.Common.Flow.Modules.Paylines.Common.Data;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.Paylines.Regular.Data
{
    public class RegularPaylineData: PaylineData
    {
        public RegularPaylineData(long coinsWon, IReadOnlyList<PaylineInfo> paylines, ScatterPaylineData scatterData) : base(coinsWon, paylines, scatterData)
        {
        }
    }
}
