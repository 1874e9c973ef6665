/*
 * Carries the big win type and coins won from a spin result to the popup; both fields are
 * readonly.
 */
using BB.Features.Feed.Model;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Data
{
    public class BigWinPopupData : IFlowProcessorData
    {
        public readonly BigWinType BigWinType;
        public readonly long CoinsWon;

        public BigWinPopupData(BigWinType bigWinType, long coinsWon)
        {
            BigWinType = bigWinType;
            CoinsWon = coinsWon;
        }
    }
}
