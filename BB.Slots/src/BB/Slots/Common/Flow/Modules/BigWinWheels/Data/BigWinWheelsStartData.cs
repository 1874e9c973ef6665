/*
 * Carries the big win type and the coins won, both read from a spin result's wheels popup action,
 * to start the wheels.
 */
using BB.Features.Feed.Model;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Data
{
    public class BigWinWheelsStartData : IFlowProcessorData
    {
        public readonly BigWinType BigWinType;
        public readonly long CoinsWon;

        public BigWinWheelsStartData(BigWinType bigWinType, long coinsWon)
        {
            BigWinType = bigWinType;
            CoinsWon = coinsWon;
        }
    }
}
